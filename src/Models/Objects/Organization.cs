/*
 * Row shape for the Organizations query in DbHelper, filled by Dapper through the column aliases.
 */
namespace WeltaBex.Models.Objects
{
    public class Organization
    {
        public int Id { get; set; }

        public string ZipCode { get; set; }

        public string Town { get; set; }

        public string Street { get; set; }
    }
}
