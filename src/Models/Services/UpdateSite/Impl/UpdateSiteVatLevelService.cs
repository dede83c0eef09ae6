/*
 * Sets the VAT level of the listed outlets with one UPDATE, limited to the rows of the current
 * organization.
 */
using System.Collections.Generic;
using WeltaBex.Models.Helper;
using Dapper;
using MySql.Data.MySqlClient;

namespace WeltaBex.Models.Services.UpdateSite.Impl
{
    public class UpdateSiteVatLevelService : IUpdateSiteVatLevelService
    {
        public void UpdateSites(List<int> siteNumbers, int newLevel)
        {
            // An empty list returns before any connection is opened, so nothing is changed.
            if (siteNumbers.Count == 0)
            {
                return;
            }

            using (var connection = new MySqlConnection(DbHelper.GetSyrotecxxxConnectionString()))
            {
                // Dapper expands @Numbers into one parameter per number, and organization_id must
                // equal GetOrg() negated.
                connection.Execute("UPDATE Sites SET vat_level = @NewLevel WHERE organization_id = @OrgId AND number IN @Numbers",
                    new {NewLevel = newLevel, OrgId = DbHelper.GetOrg() * -1, Numbers = siteNumbers});
            }
        }
    }
}
