/*
 * Reads every VAT rate together with how many prices and finance rows refer to it, ordered by
 * factor and then id.
 */
using System.Collections.Generic;
using System.Linq;
using WeltaBex.Models.Helper;
using WeltaBex.Models.Objects;
using Dapper;
using MySql.Data.MySqlClient;

namespace WeltaBex.Models.Services.VatRetrieve.Impl
{
    public class VatRetrieveService : IVatRetrieveService
    {
        public List<Vat> ReadVats()
        {
            using (var connection = new MySqlConnection(DbHelper.GetSyrotecxxxConnectionString()))
            {
                // Each subquery counts rows per vat_id, giving 0 for an unused rate; the aliases
                // name the Vat properties that Dapper fills.
                return connection.Query<Vat>("SELECT v.id AS Id, v.factor AS Factor, v.label AS Label, " +
                                             "(SELECT COUNT(*) FROM Prices p WHERE p.vat_id = v.id) AS CountPrice, " +
                                             "(SELECT COUNT(*) FROM Finances f WHERE f.vat_id = v.id) AS CountFinance " +
                                             "FROM Vats v ORDER BY v.factor, v.id").ToList();
            }
        }
    }
}
