namespace WeltaBex.Models.Objects
{
    public class Vat
    {
        public int Id { get; set; }

        public long Factor { get; set; }

        public string Label { get; set; }

        public long CountPrice { get; set; }

        public long CountFinance { get; set; }

        private decimal ConvertedFactor()
        {
            return decimal.Parse(Factor.ToString()) / 1000000;
        }

        public decimal DecFactor => ConvertedFactor();
    }
}
