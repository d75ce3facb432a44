/*
 * Builds a bill of materials from a small in-memory catalogue and checks its xlsx and odt exports
 * and a part's XML. MakeSpecification puts that catalogue into DAL.myDataSet and sets a bare
 * Userdatabase as DAL.userDB. It then adds the parts of two poles and one wire through AddParts.
 * expectedRows lists the numbered rows both exports must print. The export tests open the written
 * file as a zip and read its XML entries through Entry.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace IXDELOR.Tests
{
    /// <summary>
    /// Drawing objects cannot load on Mono, so the specification is filled through AddParts, the step
    /// the constructor takes for each object read.
    /// </summary>
    [Collection("DAL.myDataSet")]
    public class SpecificationTests
    {
        /// <summary>
        /// The SpreadsheetML namespace for reading sheet, shared-string and style entries, and the
        /// OpenDocument namespaces for tables, text and styles in content.xml.
        /// </summary>
        static readonly XNamespace x = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        static readonly XNamespace table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
        static readonly XNamespace text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
        static readonly XNamespace style = "urn:oasis:names:tc:opendocument:xmlns:style:1.0";

        /// <summary>
        /// Two poles and a wire: headings 1 "Опоры" and 3 "Провода" are those of the object types,
        /// heading 2 "Арматура" only that of some parts.
        /// </summary>
        static BillOfMaterials MakeSpecification()
        {
            var data = new DataSet();
            var headings = NewTable(data, "specification_headings", "id", typeof(int), "heading", typeof(string), "order", typeof(int));
            headings.Rows.Add(0, "Прочее", 99);
            headings.Rows.Add(1, "Опоры", 1);
            headings.Rows.Add(2, "Арматура", 2);
            headings.Rows.Add(3, "Провода", 3);
            var types = NewTable(data, "types_of_dwgobjects", "id_type", typeof(string), "group_name", typeof(string), "id_heading", typeof(int), "is_pole", typeof(bool));
            types.Rows.Add("pole", "Опора", 1, true);
            types.Rows.Add("wire", "Провод", 3, false);
            var elements = NewTable(data, "elements", "id_element", typeof(string), "id_default_heading", typeof(int), "id_group", typeof(int),
                "longName", typeof(string), "code", typeof(string), "originFactory", typeof(string), "unit", typeof(string),
                "weight", typeof(double), "price", typeof(decimal));
            // ЗАЖ and СИП have no weight, so the exports must also handle a null weight.
            elements.Rows.Add("СВ95", 1, 1, "Стойка СВ95", "К1", "ЗЖБИ", "шт.", 1125.0, 0m);
            elements.Rows.Add("ИЗ", 2, 1, "Изолятор", "К2", "ЗЖБИ", "шт.", 1.5, 0m);
            elements.Rows.Add("ЗАЖ", 2, 1, "Зажим", "К3", "ЗЖБИ", "шт.", null, 0m);
            elements.Rows.Add("СИП", 3, 1, "Провод СИП", "К4", "ЗЖБИ", "м", null, 0m);
            var units = NewTable(data, "units", "id", typeof(string), "unit", typeof(string));
            units.Rows.Add("шт.", "шт.");
            units.Rows.Add("м", "м");
            NewTable(data, "suppliers", "id", typeof(string)).Rows.Add("ЗЖБИ");
            DAL.myDataSet = data;
            // Creates a Userdatabase without running its constructor, then sets only the
            // UserElements table that building the specification reads.
            var userDB = (Userdatabase)FormatterServices.GetUninitializedObject(typeof(Userdatabase));
            userDB.UserElements = NewTable(new DataSet(), "userElements", "id_element", typeof(string));
            DAL.userDB = userDB;

            // No drawing object ids, so the constructor reads nothing and the parts all come from
            // AddParts.
            var bom = new BillOfMaterials(new List<ObjectId>(), true);
            // Quantities add up across objects: СВ95 1 + 1 = 2, ИЗ 3 + 2 = 5, ЗАЖ 4. Parts whose
            // heading differs from their object's heading become a sub-heading, so Арматура is
            // numbered 1.2 under Опоры and its parts are sorted ЗАЖ before ИЗ.
            bom.AddParts(new TypeOfObject("pole"), new[] { new Part("СВ95", 1, true, ""), new Part("ИЗ", 3, true, "") });
            bom.AddParts(new TypeOfObject("wire"), new[] { new Part("СИП", 100, true, "") });
            bom.AddParts(new TypeOfObject("pole"), new[] { new Part("СВ95", 1, true, ""), new Part("ИЗ", 2, true, ""), new Part("ЗАЖ", 4, true, "") });
            return bom;
        }

        /// <summary>
        /// Columns come as name/type pairs, and the first column becomes the primary key.
        /// </summary>
        static DataTable NewTable(DataSet data, string name, params object[] columns)
        {
            var t = data.Tables.Add(name);
            for (int i = 0; i < columns.Length; i += 2)
                t.Columns.Add((string)columns[i], (System.Type)columns[i + 1]);
            t.PrimaryKey = new[] { t.Columns[0] };
            return t;
        }

        /// <summary>
        /// The rows every export prints, in its order: number and name of each heading, then label,
        /// element and quantity of each part.
        /// </summary>
        static readonly string[] expectedRows =
        {
            "1 Опоры", "1.1 СВ95 2",
            "1.2 Арматура", "1.2.1 ЗАЖ 4", "1.2.2 ИЗ 5",
            "2 Провода", "2.1 СИП 100",
        };

        [Fact]
        public void Xlsx_KeepsTheTemplateHeaderRow_AndAddsTheSpecificationWithStylesTheTemplateHolds()
        {
            var bom = MakeSpecification();
            var file = Path.Combine(Path.GetTempPath(), "bom-spec-test.xlsx");

            ExportToExcel.Specification_to_xlsx(file, bom);

            using (var zip = new ZipFile(file))
            {
                // Each cell value is read as an index into the shared strings; a cell with no
                // value element reads as "".
                var strings = Entry(zip, "xl/sharedStrings.xml").Elements(x + "si").Select(n => n.Value).ToList();
                var rows = Entry(zip, "xl/worksheets/sheet1.xml").Descendants(x + "row")
                    .Select(r => r.Elements(x + "c").Select(c => c.Element(x + "v") == null ? "" : strings[(int)c.Element(x + "v")]).ToList()).ToList();
                // The template's header row is kept: "Поз." in the first column and "Примеч." in
                // the ninth.
                Assert.Equal("Поз.", rows[0][0]);
                Assert.Equal("Примеч.", rows[0][8]);
                // Each non-empty row is reduced to position, name (column 2, or column 1 if that
                // is empty) and quantity, to match expectedRows.
                Assert.Equal(expectedRows, rows.Skip(1).Where(r => r.Any(c => c != ""))
                    .Select(r => string.Join(" ", new[] { r[0], r[2] == "" ? r[1] : r[2], r[6] }.Where(c => c != ""))));
                // Each cell's style index must point inside the cellXfs list of styles.xml.
                int styles = Entry(zip, "xl/styles.xml").Element(x + "cellXfs").Elements().Count();
                Assert.All(Entry(zip, "xl/worksheets/sheet1.xml").Descendants(x + "c"), c => Assert.True((int)c.Attribute("s") < styles));
            }
        }

        [Fact]
        public void Odt_AddsRowsToTheTemplateTable_WhoseStylesTheTemplateDefines()
        {
            var bom = MakeSpecification();
            var file = Path.Combine(Path.GetTempPath(), "bom-spec-test.odt");

            ExportToODF.Specification_to_ODT(file, bom);

            using (var zip = new ZipFile(file))
            {
                var content = Entry(zip, "content.xml");
                // Rows are read from every table in content.xml, so the template's header row
                // comes first.
                var rows = content.Descendants(table + "table-row").Select(r => r.Elements().Select(c => c.Value).ToList()).ToList();
                Assert.Equal("Поз.", rows[0][0]);
                Assert.Equal(expectedRows, rows.Skip(1).Where(r => r.Any(c => c != ""))
                    .Select(r => string.Join(" ", new[] { r[0], r[2] == "" ? r[1] : r[2], r[6] }.Where(c => c != ""))));
                // Only styles defined in content.xml count as defined, so each style name used on
                // a table or text element must be found there.
                var defined = content.Descendants(style + "style").Select(s => (string)s.Attribute(style + "name")).ToList();
                var used = content.Descendants().SelectMany(e => e.Attributes())
                    .Where(a => a.Name == table + "style-name" || a.Name == text + "style-name").Select(a => a.Value).Distinct();
                Assert.All(used, name => Assert.Contains(name, defined));
            }
        }

        [Fact]
        public void APartsRow_CarriesItsComment()
        {
            // Called for the catalogue it installs, which the Part constructor reads.
            MakeSpecification();
            var part = new Part("ИЗ", 3, true, "на траверсе");
            Assert.Equal("на траверсе", (string)part.ToXElement().Attribute("comment"));
        }

        /// <summary>
        /// Parses the whole entry and disposes its stream before returning.
        /// </summary>
        static XElement Entry(ZipFile zip, string name)
        {
            using (var stream = zip.GetInputStream(zip.GetEntry(name)))
                return XElement.Load(stream);
        }
    }
}
