/*
 * VAT rate row whose Factor is an integer scaled by one million.
 */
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
            // The m suffix makes this a decimal division rather than an integer one. For example,
            // Factor 190000 gives DecFactor 0.19.
            return Factor / 1000000m;
        }

        public decimal DecFactor => ConvertedFactor();
    }
}
