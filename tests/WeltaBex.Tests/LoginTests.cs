/*
 * Checks the login against the sample database: a stored user with the right password passes, a
 * wrong password or unknown user fails. On an installation whose new tables are missing, the first
 * login still succeeds through the old database. The assembly attribute runs the tests one at a
 * time, since they share and change the same database.
 */
using System;
using Dapper;
using MySql.Data.MySqlClient;
using WeltaBex.Models.Helper;
using WeltaBex.Models.Services.LoginService.Impl;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeltaBex.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginAcceptsOnlyAStoredUserOfTheOrganizationWithItsPassword()
        {
            var service = new LoginService();
            Assert.True(service.Login("baecker", "brot"));
            Assert.False(service.Login("baecker", "falsch"));
            Assert.False(service.Login("fremd", "brot"));
        }

        [Fact]
        public void LoginAsTheFirstCallOnAnOldInstallationUsesTheOldDatabase()
        {
            // An old installation: the first query on syrotec fails, syrotec_old answers. A new
            // AppDomain starts DbHelper with nothing cached, as a fresh start of the program does.
            using (var connection = new MySqlConnection(DbHelper.GetSyrotecConnectionString()))
            {
                // Renaming hides the tables, so the first login query fails; the finally block
                // renames them back even if the assertion fails.
                connection.Execute("RENAME TABLE Organizations TO OrganizationsHidden, GlobalUsers TO GlobalUsersHidden");
                var domain = AppDomain.CreateDomain("OldInstallation", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    // The lambda runs inside the other domain, so its result comes back through
                    // SetData and GetData.
                    domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("login", new LoginService().Login("baecker", "brot")));
                    Assert.True((bool)domain.GetData("login"));
                }
                finally
                {
                    AppDomain.Unload(domain);
                    connection.Execute("RENAME TABLE OrganizationsHidden TO Organizations, GlobalUsersHidden TO GlobalUsers");
                }
            }
        }
    }
}
