/*
 * Reads the organization's sites from the database whose connection string carries the org suffix.
 * It then marks those whose numbers appear in Site.selectedSites, so a selection made earlier
 * survives a reload.
 */
using System.Collections.Generic;
using System.Linq;
using WeltaBex.Models.Helper;
using WeltaBex.Models.Objects;
using Dapper;
using MySql.Data.MySqlClient;

namespace WeltaBex.Models.Services.SiteRetrieve.Impl
{
    public class SiteRetrieveService : ISiteRetrieveService
    {
        public List<Site> ReadSites()
        {
            var sites = new List<Site>();
            using (var connection = new MySqlConnection(DbHelper.GetSyrotecxxxConnectionString()))
            {
                sites.AddRange(connection.Query<Site>("SELECT number AS Number, name AS Name, vat_level AS VatLevel FROM Sites WHERE organization_id = @OrgId ", new { OrgId = DbHelper.GetOrg() * -1 }));
            }

            // Setting IsSelected runs UpdateList, which finds the number already present and adds
            // nothing.
            foreach (var site in sites.Where(s => Site.selectedSites.Contains(s.Number)))
            {
                site.IsSelected = true;
            }

            return sites;
        }
    }
}
