/*
 * Lazily resolves the current organization and the two connection strings, then caches them in
 * static fields for the rest of the application. The organization is read from the "syrotec"
 * database first. If that query throws a MySqlException, the "syrotecOld" entry is used instead
 * and IsOld is set, which decides which configuration entries the getters decrypt. Org stores the
 * organization id negated, and callers negate it again before querying. Both getters call GetOrg
 * first so that IsOld is settled before a string is chosen and cached.
 */
using System.Configuration;
using System.Linq;
using WeltaBex.Models.Objects;
using Dapper;
using MySql.Data.MySqlClient;

namespace WeltaBex.Models.Helper
{
    public class DbHelper
    {
        private static string SyrotecxxxConnectionString = string.Empty;
        private static string SyrotecConnectionString = string.Empty;

        /// <summary>
        /// Holds the negated organization id; 0 means not yet resolved, so an organization whose id
        /// is 0 would be queried again on every call.
        /// </summary>
        private static int Org;

        /// <summary>
        /// Set only when the primary lookup failed, and never reset afterwards.
        /// </summary>
        private static bool IsOld;

        private static Organization Organization;

        public static int GetOrg()
        {
            // Example: if the first row has id 5, Org becomes -5, and later calls return -5
            // without querying.
            if (Org == 0)
            {
                try
                {
                    Org = GetOrganization().Id * -1;
                }
                catch (MySqlException)
                {
                    Org = GetOldOrganization().Id * -1;
                    IsOld = true;
                }
            }

            return Org;
        }

        /// <summary>
        /// Returns the cached Organization. When nothing is cached, it runs the same lookup, which
        /// fills Organization as a side effect and also overwrites Org.
        /// </summary>
        public static Organization GetOrgObj()
        {
            if (Organization == null)
            {
                try
                {
                    Org = GetOrganization().Id * -1;
                }
                catch (MySqlException)
                {
                    Org = GetOldOrganization().Id * -1;
                    IsOld = true;
                }
            }

            return Organization;
        }


        public static string GetSyrotecxxxConnectionString()
        {
            if (Org == 0)
            {
                GetOrg();
            }

            if (string.IsNullOrEmpty(SyrotecxxxConnectionString))
            {
                if (IsOld)
                {
                    // Appends the negated org id text directly to the decrypted configured string;
                    // for example, id 5 appends "-5".
                    SyrotecxxxConnectionString = AmaCrypt.Decrypt(ConfigurationManager.ConnectionStrings["syrotec_xxxOld"].ConnectionString) + GetOrg().ToString();
                }
                else
                {
                    SyrotecxxxConnectionString = AmaCrypt.Decrypt(ConfigurationManager.ConnectionStrings["syrotec_xxx"].ConnectionString) + GetOrg().ToString();
                }
            }
            return SyrotecxxxConnectionString;
        }

        public static string GetSyrotecConnectionString()
        {
            if (Org == 0)
            {
                GetOrg();
            }

            if (string.IsNullOrEmpty(SyrotecConnectionString))
            {
                if (IsOld)
                {
                    // Unlike the other getter, nothing is appended here.
                    SyrotecConnectionString = AmaCrypt.Decrypt(ConfigurationManager.ConnectionStrings["syrotecOld"].ConnectionString);
                }
                else
                {
                    SyrotecConnectionString = AmaCrypt.Decrypt(ConfigurationManager.ConnectionStrings["syrotec"].ConnectionString);
                }
            }
            return SyrotecConnectionString;
        }

        private static Organization GetOrganization()
        {
            using (var connection = new MySqlConnection(AmaCrypt.Decrypt(ConfigurationManager.ConnectionStrings["syrotec"].ConnectionString)))
            {
                // Picks the lowest id below 200 other than -3008. If no row matches, First throws
                // InvalidOperationException, which the MySqlException catch in GetOrg does not
                // handle.
                Organization = connection
                    .Query<Organization>("SELECT id As Id, zip_code As ZipCode, town AS Town, street1 AS Street FROM Organizations WHERE id != -3008 && id < 200 ORDER BY id ASC").First();
                return Organization;
            }
        }

        private static Organization GetOldOrganization()
        {
            using (var connection = new MySqlConnection(AmaCrypt.Decrypt(ConfigurationManager.ConnectionStrings["syrotecOld"].ConnectionString)))
            {
                // Same query against the old database; any failure here propagates to the caller.
                Organization = connection
                    .Query<Organization>("SELECT id As Id, zip_code As ZipCode, town AS Town, street1 AS Street FROM Organizations WHERE id != -3008 && id < 200 ORDER BY id ASC").First();
                return Organization;
            }
        }
    }
}
