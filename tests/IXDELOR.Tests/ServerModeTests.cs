/*
 * Runs DAL's server mode against a MySQL database. The static constructor puts the plug-in's
 * connection string into the settings before any test runs. LoadDataOnMono loads the catalogue
 * from the server and tolerates only the type-load failure named in its comment. Loading rewrites
 * the local zip, so Dispose writes the shipped bytes back and restores DAL.myDataSet.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace IXDELOR.Tests
{
    // Server mode against the MariaDB that .ci/run starts and fills with IXDELOR/sql/ixdelor.sql.
    [Collection("DAL.myDataSet")]
    public class ServerModeTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these fields hold the state from before
        /// that test.
        /// </summary>
        static readonly string zip = Path.Combine(DAL.resourcesFolder, "database.zip");
        readonly byte[] shipped = File.ReadAllBytes(zip);
        readonly DataSet oldData = DAL.myDataSet;

        static ServerModeTests()
        {
            // Mono's settings provider reads only the entry assembly's .config, and the test domain has no entry
            // assembly: the setting is taken from the plug-in's config beside the tests.
            Configuration config = ConfigurationManager.OpenExeConfiguration(typeof(DAL).Assembly.Location);
            // Overrides the setting in memory for the whole test run; nothing is written back to
            // the config file.
            Properties.Settings.Default["ixdelorConnectionString"] =
                config.ConnectionStrings.ConnectionStrings["IXDELOR.Properties.Settings.ixdelorConnectionString"].ConnectionString;
        }

        public void Dispose()
        {
            File.WriteAllBytes(zip, shipped);
            DAL.myDataSet = oldData;
        }

        internal static DataSet LoadDataOnMono(DAL.DatabaseServerType type = DAL.DatabaseServerType.MySQL)
        {
            // On Mono LoadData stops at the user database, which names the WPF-bound BlockObject; the catalogue comes first.
            Exception ex = Record.Exception(() => DAL.LoadData(type));
            // Passes only when no exception occurs or its base exception is a TypeLoadException;
            // otherwise the exception text becomes the failure message.
            Assert.True(ex == null || ex.GetBaseException() is TypeLoadException, ex?.ToString());
            return DAL.myDataSet;
        }

        [Fact]
        public void LoadDataFillsEveryTableFromTheServerAndRefreshesTheLocalCopy()
        {
            DataSet catalogue = CatalogueTests.Read();
            DataSet loaded = LoadDataOnMono();

            foreach (DataTable table in catalogue.Tables)
            {
                DataTable server = loaded.Tables[table.TableName];
                Assert.Equal(table.Rows.Count, server.Rows.Count);
                foreach (DataRow row in table.Rows)
                    Assert.Equal(row.ItemArray, server.Rows.Find(table.PrimaryKey.Select(c => row[c]).ToArray())?.ItemArray);
            }
            // Loading from the server must have rewritten the local zip, and the rewritten zip
            // must read back as the loaded data.
            Assert.NotEqual(shipped, File.ReadAllBytes(zip));
            Assert.Equal(loaded.GetXml(), CatalogueTests.Read().GetXml());
        }

        [Fact]
        public void RemoveDwgobjectDeletesTheObjectWithItsPartsOnTheServer()
        {
            const string id = "П20-1";
            DataSet ds = LoadDataOnMono();
            // The object row and its part rows are saved first so the finally block can put them
            // back on the shared database.
            object[] obj = ds.Tables["dwgobjects"].Rows.Find(id).ItemArray;
            object[][] parts = ds.Tables["dwgobjects_elements"].AsEnumerable()
                .Where(n => n.Field<string>("id_dwgobject") == id).Select(n => n.ItemArray).ToArray();
            Assert.NotEmpty(parts);
            try
            {
                DAL.RemoveDwgobject(id);

                // Checks both the data set already in memory and a fresh load from the server.
                foreach (DataSet data in new[] { ds, LoadDataOnMono() })
                {
                    Assert.Null(data.Tables["dwgobjects"].Rows.Find(id));
                    Assert.DoesNotContain(id, data.Tables["dwgobjects_elements"].AsEnumerable().Select(n => n.Field<string>("id_dwgobject")));
                }
            }
            finally
            {
                // Reloads, re-adds only the rows that are still missing, and saves, so the server
                // is restored even if the removal only partly happened.
                ds = LoadDataOnMono();
                if (!ds.Tables["dwgobjects"].Rows.Contains(id))
                    ds.Tables["dwgobjects"].Rows.Add(obj);
                // The link table's key is id_dwgobject then id_element, the first two values of
                // each saved row.
                foreach (object[] part in parts.Where(p => !ds.Tables["dwgobjects_elements"].Rows.Contains(new[] { p[0], p[1] })))
                    ds.Tables["dwgobjects_elements"].Rows.Add(part);
                DAL.SaveChanges();
            }
        }
    }
}
