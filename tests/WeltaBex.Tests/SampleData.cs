using System.IO;
using Dapper;
using MySql.Data.MySqlClient;
using WeltaBex.Models.Helper;

namespace WeltaBex.Tests
{
    /// <summary>
    /// Puts the organization's database back to the sample in stubs/ before each test that changes it.
    /// </summary>
    public abstract class SampleData
    {
        protected SampleData()
        {
            using (var connection = new MySqlConnection(DbHelper.GetSyrotecxxxConnectionString()))
            {
                connection.Execute(File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "sample_syrotec_1.sql")));
            }
        }
    }
}
