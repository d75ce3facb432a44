/*
 * Tests DAL's catalogue handling: the preferences defaults, the shipped catalogue's tables and
 * links, writing and re-reading the zip, localized text lookup and object-type resolution. Read
 * loads the shipped zip the same way DAL.LoadData does, and the other test classes use it too.
 * With sets DAL's shared culture and data set for one test and restores them afterwards. That
 * shared state is why these tests run in a collection that disables parallel runs. A test that
 * overwrites the shipped zip saves its bytes first and writes them back in a finally block.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;

namespace IXDELOR.Tests
{
    // These tests swap DAL's shared state (preferences, data set, the zip and the app-data folder).
    [CollectionDefinition("Catalogue", DisableParallelization = true)]
    public class CatalogueCollection { }

    /// <summary>
    /// Joins the collection defined above, so these tests never run at the same time as each other
    /// while they change DAL's static state.
    /// </summary>
    [Collection("Catalogue")]
    public class CatalogueTests
    {
        /// <summary>
        /// The real shipped catalogue file in DAL's resources folder; the CreateZIP test overwrites
        /// it, so its bytes must be restored afterwards.
        /// </summary>
        static readonly string zip = Path.Combine(DAL.resourcesFolder, "database.zip");

        /// <summary>The shipped catalogue, read as DAL.LoadData reads it.</summary>
        internal static ixdelorDataSet Read()
        {
            // A fresh typed data set, so the result holds only what the zip contains and not rows
            // left in DAL.myDataSet.
            var ds = new ixdelorDataSet();
            using (MemoryStream ms = DAL.ExtractZipFile(zip))
            {
                // Rewinds the extracted stream so ReadXml starts at the first byte, whatever
                // position ExtractZipFile left it at.
                ms.Position = 0;
                ds.ReadXml(ms);
            }
            return ds;
        }

        /// <summary>
        /// Sets DAL's culture and data set for the length of one test and restores both in finally,
        /// even when an assertion throws; data may be null when the code under test only reads the
        /// row it is given.
        /// </summary>
        static void With(string culture, DataSet data, Action test)
        {
            string oldCulture = DAL.preferences.CultureName;
            DataSet oldData = DAL.myDataSet;
            DAL.preferences.CultureName = culture;
            DAL.myDataSet = data;
            try { test(); }
            finally
            {
                DAL.preferences.CultureName = oldCulture;
                DAL.myDataSet = oldData;
            }
        }

        [Fact]
        public void PreferencesOpenGivesDefaultsWithoutAFileOrWithABrokenOne()
        {
            // Mono takes the application-data folder from XDG_CONFIG_HOME.
            string old = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // A new random folder used as the application-data root, so Open finds no preferences
            // file and must build the defaults.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            try
            {
                Preferences p = Preferences.Open();
                // With no file, Open gives location "-", culture ru-RU and server file
                // database.zip.
                Assert.Equal(("-", "ru-RU", "database.zip"), (p.Location, p.Culture.Name, p.ServerFileName));
                // Open also leaves the user database file in place on disk, even on a first run.
                Assert.True(File.Exists(p.UserDBFile));

                // Writes truncated XML into IXDELOR/preferences.xml, the path Open reads, so Open
                // has to fall back to the defaults instead of throwing.
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "IXDELOR")).FullName, "preferences.xml"), "<Preferences");
                Assert.Equal("-", Preferences.Open().Location);
            }
            finally
            {
                // Restores the variable before the folder is deleted, so later tests see the
                // user's real application-data root again.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", old);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ShippedCatalogueHoldsEveryTableWithItsKeyAndItsLinksResolve()
        {
            ixdelorDataSet ds = Read();
            // Each pair names a table and its primary key columns, joined by commas in key order;
            // a wrong column order fails the test.
            foreach (var (table, key) in new[] {
                ("standard_projects", "id"), ("dwgobjects", "id"), ("dwgobjects_elements", "id_dwgobject,id_element"),
                ("dwgobjects_links", "id_dwgobject,link_url"), ("elements", "id_element"), ("specification_headings", "id"),
                ("types_of_dwgobjects", "id_type"), ("groups_of_elements", "id_group"), ("blocks", "blockName"),
                ("conductors", "id_element"), ("units", "id_unit"), ("suppliers", "id_supplier"), ("types_of_trenches", "id"),
                ("trenches", "id"), ("trenches_elements", "id_trench,id_element"), ("locations", "id_location"),
                ("intemediate_poles", "id,depth") })
            {
                Assert.NotEmpty(ds.Tables[table].Rows);
                Assert.Equal(key, string.Join(",", ds.Tables[table].PrimaryKey.Select(c => c.ColumnName)));
            }

            // Rows the commands look up by fixed keys.
            Assert.NotNull(ds.Tables["intemediate_poles"].Rows.Find(new object[] { "СВ95-3", 2.0 }));
            // Single-value keys go to Find directly; the composite pole key above needs its values
            // in key order (type, then depth).
            Assert.NotNull(ds.Tables["units"].Rows.Find("шт."));
            Assert.NotNull(ds.Tables["specification_headings"].Rows.Find(0));
            Assert.NotNull(ds.Tables["groups_of_elements"].Rows.Find(47));
            Assert.NotNull(ds.Tables["elements"].Rows.Find("Песок"));
            Assert.NotNull(ds.Tables["types_of_dwgobjects"].Rows.Find("trench"));

            // Part, Conductor, Trench and BlockObject look up these links with Find and throw on a miss.
            Func<string, object, bool> has = (t, k) => ds.Tables[t].Rows.Contains(k);
            // Each element's unit, heading, supplier and group must exist as keys in their tables;
            // the element id is the assertion message, so a failure names the broken row.
            foreach (DataRow e in ds.Tables["elements"].Rows)
                Assert.True(has("units", e["unit"]) && has("specification_headings", e["id_default_heading"])
                    && has("suppliers", e["originFactory"]) && has("groups_of_elements", e["id_group"]), (string)e["id_element"]);
            foreach (DataRow c in ds.Tables["conductors"].Rows)
                Assert.True(has("elements", c["id_element"]) && has("types_of_dwgobjects", c["id_type"]));
            foreach (DataRow t in ds.Tables["trenches"].Rows)
                Assert.True(has("types_of_trenches", t["trenchType"]));
            // Each link table is checked both ways: its owner id must exist in the owner table,
            // and its element must exist in elements.
            foreach (var (table, owner, key) in new[] { ("trenches_elements", "trenches", "id_trench"), ("dwgobjects_elements", "dwgobjects", "id_dwgobject") })
                foreach (DataRow r in ds.Tables[table].Rows)
                    Assert.True(has(owner, r[key]) && has("elements", r["id_element"]));
            foreach (DataRow d in ds.Tables["dwgobjects"].Rows)
                Assert.True(has("types_of_dwgobjects", d["id_type"]) && has("standard_projects", d["id_standard_project"]));
        }

        [Fact]
        public void CreateZipWritesWhatExtractZipFileReadsBack()
        {
            byte[] shipped = File.ReadAllBytes(zip);
            ixdelorDataSet ds = Read();
            // Adds a unit the shipped catalogue lacks; if CreateZIP wrote nothing, Read would
            // return the shipped data and the XML comparison would fail.
            ds.Tables["units"].Rows.Add("кг", "кг", "kg");
            try
            {
                With("ru-RU", ds, () =>
                {
                    // CreateZIP writes DAL.myDataSet, here ds, over the shipped zip path, which
                    // Read then extracts again.
                    DAL.CreateZIP();
                    Assert.Equal(ds.GetXml(), Read().GetXml());
                });
            }
            finally
            {
                // Puts the shipped bytes back even when the comparison failed, because later tests
                // read this zip.
                File.WriteAllBytes(zip, shipped);
            }
        }

        [Fact]
        public void GetLocalizedTextTakesAFilledTranslationOnly()
        {
            var table = new DataTable();
            table.Columns.Add("longName", typeof(string));
            table.Columns.Add("longName_en", typeof(string));
            table.Columns.Add("weight", typeof(double));
            DataRow translated = table.Rows.Add("провод", "wire", 1.0);
            DataRow empty = table.Rows.Add("провод", "", 1.0);
            var untranslated = new DataTable();
            untranslated.Columns.Add("longName", typeof(string));
            DataRow absent = untranslated.Rows.Add("провод");

            With("en-US", null, () =>
            {
                // Under en-US the value comes from the column name plus "_en" when that column
                // exists and is filled.
                Assert.Equal("wire", DAL.GetLocalizedText(translated, "longName"));
                // An empty translation counts as missing, so the base column is used.
                Assert.Equal("провод", DAL.GetLocalizedText(empty, "longName"));
                Assert.Equal("провод", DAL.GetLocalizedText(absent, "longName"));
                // A non-text column throws; Assert.Throws requires the exact type Exception, not a
                // subclass.
                Assert.Throws<Exception>(() => DAL.GetLocalizedText(translated, "weight"));
            });
            // Under ru-RU the base column is returned even though a translation is filled.
            With("ru-RU", null, () => Assert.Equal("провод", DAL.GetLocalizedText(translated, "longName")));
        }

        [Fact]
        public void TypeOfObjectFindsAKnownTypeTakesOther10ForAnUnknownOneAndIsRestoredFromXml()
        {
            With("ru-RU", Read(), () =>
            {
                var known = new TypeOfObject("OHLwire");
                // A known type id takes its localized name from types_of_dwgobjects and is not
                // flagged as unknown.
                Assert.Equal(("OHLwire", "Провода ВЛИ 0,4 кВ", false), (known.ID, known.LocalizedName, known.IsUnknownObjectType));
                var unknown = new TypeOfObject("no such type");
                // An unknown id becomes "other10" with its catalogue name, and the flag records
                // that the asked-for type was not found.
                Assert.Equal(("other10", "Прочее", true), (unknown.ID, unknown.LocalizedName, unknown.IsUnknownObjectType));

                // An XmlSerializer round-trip must keep the id, name, unknown flag and target
                // header of the fallback type.
                var serializer = new XmlSerializer(typeof(TypeOfObject));
                var xml = new StringWriter();
                serializer.Serialize(xml, unknown);
                var restored = (TypeOfObject)serializer.Deserialize(new StringReader(xml.ToString()));
                Assert.Equal(("other10", "Прочее", true, unknown.TargetHeaderName), (restored.ID, restored.LocalizedName, restored.IsUnknownObjectType, restored.TargetHeaderName));
            });
        }
    }
}
