/*
 * Adds the four VAT rates to Vats, each only if no row with its factor exists yet, so calling
 * CreateVats again adds nothing.
 */
using WeltaBex.Models.Helper;
using Dapper;
using MySql.Data.MySqlClient;

namespace WeltaBex.Models.Services.VatCreate.Impl
{
    public class VatCreationService : IVatCreationService
    {
        /// <summary>
        /// The rates that the conversions move between, as factors (percentage times 1,000,000).
        /// </summary>
        private static readonly long[] Factors = {5_000_000, 7_000_000, 16_000_000, 19_000_000};

        public void CreateVats()
        {
            using (var connection = new MySqlConnection(DbHelper.GetSyrotecxxxConnectionString()))
            {
                // Each factor is its own statement with no transaction, so a failure partway keeps
                // the rates inserted before it.
                foreach (var factor in Factors)
                {
                    // Integer division gives the whole percentage as label, e.g. 16_000_000 /
                    // 1_000_000 gives "16%".
                    connection.Execute("INSERT INTO Vats (factor, label) SELECT @Factor, @Label FROM DUAL " +
                                       "WHERE NOT EXISTS (SELECT 1 FROM Vats WHERE factor = @Factor)",
                        new {Factor = factor, Label = $"{factor / 1_000_000}%"});
                }
            }
        }
    }
}
