/*
 * Tests the SQL Server connection helper and the Entity Framework model, using an ayar.ini file
 * placed beside the application. Each test writes ayar.ini as it needs, and Dispose deletes it, so
 * the file does not carry over between tests. The first test checks how the file's first two lines
 * become the data source and the catalog. The second reads the SQL that LINQ queries translate to.
 * The third points the settings at a loopback port where connecting has to fail.
 */
using System;
using System.Data.Entity.Core;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FP300Service;
using FP300Service.Data;
using Xunit;

namespace Tests
{
    public class FP300ServiceTests : IDisposable
    {
        /// <summary>
        /// Fixed tail that ConnectionRead is expected to append after the catalog in every case.
        /// </summary>
        private const string Rest = ";user id=via;password=<password>;MultipleActiveResultSets=True;App=EntityFramework&quot;";
        private readonly string ayar = Path.Combine(Application.StartupPath, "ayar.ini");

        public void Dispose()
        {
            File.Delete(ayar);
        }

        [Fact]
        public void ConnectionReadBuildsTheConnectionStringFromAyarIni()
        {
            var db = new DbConnect();
            // The expected string shows some marks dropped from each line and others turned into a
            // space, and the third line left out.
            File.WriteAllLines(ayar, new[] { "my%ser*ver'1", "d=b?+\"x", "ignored" });
            Assert.Equal("data source=myserver 1;initial catalog=db x" + Rest, db.ConnectionRead());
            // Empty lines fall back to the names server and soldelio.
            File.WriteAllLines(ayar, new[] { "", "" });
            Assert.Equal("data source=server;initial catalog=soldelio" + Rest, db.ConnectionRead());
            // With no file at all the server default changes to the local SQL Express instance,
            // while the catalog stays soldelio.
            File.Delete(ayar);
            Assert.Equal("data source=localhost\\sqlexpress;initial catalog=soldelio" + Rest, db.ConnectionRead());
        }

        [Fact]
        public void ModelMapsTheQueriesToTheirTableAndColumns()
        {
            using (var db = new soldelioEntities())
            {
                var pc_name = Environment.MachineName;
                double? adsno = 1;
                // ToString on these queries yields their generated SQL, so the asserts check the
                // mapping of the entity and its properties to table and column names.
                var pending = db.Q_Yazarkasa_total.Where(x => x.onay == false && x.PC_NAME == pc_name).ToString();
                var lines = db.Q_Yazarkasa_total.Where(x => x.adsno == adsno).OrderBy(x => x.K_ID).ToString();
                var line = db.Q_Yazarkasa_total.Where(x => x.K_ID == 7).ToString();
                Assert.Contains("FROM [dbo].[Q_Yazarkasa_total]", pending);
                Assert.Contains("[onay]", pending);
                Assert.Contains("[PC_NAME]", pending);
                Assert.Contains("[adsno]", lines);
                Assert.Contains("[K_ID] ASC", lines);
                // The literal 7 from the expression is written inline in the WHERE clause.
                Assert.Contains("WHERE 7 = [Extent1].[K_ID]", line);
                Assert.Contains("[hatakodu]", line);
            }
        }

        [Fact]
        public void DbConnectFailsInTheSqlClientConnection()
        {
            // Port 1 on loopback, in SQL Server's host,port form, so the connection attempt fails
            // and Connect has to surface it as an EntityException wrapping the SqlException.
            File.WriteAllLines(ayar, new[] { "127.0.0.1,1", "soldelio" });
            var error = Assert.Throws<EntityException>(() => new DbConnect().Connect());
            Assert.Equal("SqlException", error.InnerException.GetType().Name);
        }
    }
}
