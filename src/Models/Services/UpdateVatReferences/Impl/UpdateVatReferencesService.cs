/*
 * Moves every price and finance row from one VAT id to another, so both tables switch together or
 * not at all.
 */
using WeltaBex.Models.Helper;
using Dapper;
using MySql.Data.MySqlClient;

namespace WeltaBex.Models.Services.UpdateVatReferences.Impl
{
    public class UpdateVatReferencesService : IUpdateVatReferencesService
    {
        public void UpdateVats(int newId, int oldId)
        {
            using (var connection = new MySqlConnection(DbHelper.GetSyrotecxxxConnectionString()))
            {
                connection.Open();
                // If the second update fails, Commit is never reached and disposing the open
                // transaction rolls back the Prices change too.
                using (var transaction = connection.BeginTransaction())
                {
                    var args = new {NewId = newId, OldId = oldId};
                    // Rows already on newId stay as they are; UpdateVats(16% id, 19% id) turns
                    // counts 19%:1:2 into 16%:1:2.
                    connection.Execute("UPDATE Prices SET vat_id = @NewId WHERE vat_id = @OldId", args, transaction);
                    connection.Execute("UPDATE Finances SET vat_id = @NewId WHERE vat_id = @OldId", args, transaction);
                    transaction.Commit();
                }
            }
        }
    }
}
