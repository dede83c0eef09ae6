/*
 * Verifies credentials by looking for a GlobalUsers row with matching user name, password and
 * organization in the main database. The organization id from DbHelper.GetOrg is negated back to
 * its stored sign. Values are passed as Dapper parameters rather than concatenated into the SQL.
 * Returns true if at least one row matches.
 */
using System.Linq;
using WeltaBex.Models.Helper;
using Dapper;
using MySql.Data.MySqlClient;

namespace WeltaBex.Models.Services.LoginService.Impl
{
    public class LoginService : ILoginService
    {
        public bool Login(string userName, string password)
        {
            using (var connection = new MySqlConnection(DbHelper.GetSyrotecConnectionString()))
            {
                var args = new
                {
                    UserName = userName,
                    Password = password,
                    OrgId = DbHelper.GetOrg() * -1
                };

                var list = connection.Query<int>("SELECT id FROM GlobalUsers WHERE username = @UserName AND password = @Password AND organization_id = @OrgId", args);
                return list.Any();
            }
        }
    }
}
