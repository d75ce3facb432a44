/*
 * Fills a copy of an OpenDocument text template with the bill of materials. The template is chosen
 * by UI language and unpacked into a temp folder. Rows are appended to one named table inside
 * content.xml, and the folder is then zipped into the target file. Specification_to_ODT walks
 * headers, subheaders and parts in sorted order; CreateTitleString builds heading rows and
 * CreateSpecificationString builds part rows, both with nine cells. The template's existing table
 * rows are kept, and new rows go after them.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Linq;
using System.IO;
using System.Linq;
using System;

namespace IXDELOR
{
    static class ExportToODF
    {
        /// <summary>
        /// Elements and attributes are matched by full namespace-qualified name, so these must
        /// equal the namespaces declared in content.xml or the table lookup finds nothing.
        /// </summary>
        static XNamespace office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
        static XNamespace table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
        static XNamespace text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
        static XNamespace meta = "urn:oasis:names:tc:opendocument:xmlns:meta:1.0";

        public static void Specification_to_ODT(string filename, BillOfMaterials bom)
        {
            #region Подготовка XML файлов в папке Temp
            // The language-specific template is tried first; for example, the two-letter code "de"
            // gives specification_de.odt. When that file is absent, the generic template is used.
            string sourceFile = Path.Combine(DAL.resourcesFolder, "specification_" + DAL.preferences.Culture.TwoLetterISOLanguageName + ".odt");    // Путь к шаблону
            if (!File.Exists(sourceFile))
            {
                sourceFile = Path.Combine(DAL.resourcesFolder, "specification.odt");
            }

            string tempFolder = Path.Combine(DAL.resourcesFolder, "temp");                  // Путь к временной папке
            // Removes leftovers from an earlier export so only this template's files are repacked.
            if (Directory.Exists(tempFolder))                                               // Удаление временной папки, если она есть в specification
            {
                DirectoryInfo di = new DirectoryInfo(tempFolder);
                di.Delete(true);
            }
            FastZip zip = new FastZip();
            zip.ExtractZip(sourceFile, Path.Combine(DAL.resourcesFolder, "temp"), null);               // Распаковка odt-файла
            
            string contentStringPath = Path.Combine(DAL.resourcesFolder, "temp/content.xml");            
            XElement contentString = XElement.Load(contentStringPath);
            // Takes the first table whose table:name equals the template literal. First throws
            // InvalidOperationException when no table matches. The Value access throws if a table
            // checked before the match has no name attribute.
            var tableString = contentString.Descendants(table + "table").Where(i => i.Attribute(table + "name").Value == "Таблица4").First();
            // These are paragraph style names defined in the template. CreateTitleString accepts
            // only these two and maps any other value to the second.
            string longNameStyle = "Заголовок 1";
            string longNameStyle2 = "Заголовок 2";
            #endregion

            #region Заполнение заготовки документа

            // Headers are taken in Order. Each adds a blank title row and a title row in the first
            // style, then its parts by ID_element. Each subheader then adds a blank row, a title
            // row in the second style and its parts. Example: a header with one part and one
            // subheader with two parts adds 2 + 1 + 2 + 2 = 7 rows.
            var headers = bom.Headers.OrderBy(n => n.Order);
            foreach (var h in headers)
            {
                // Пустая строка
                tableString.Add(CreateTitleString("", "", longNameStyle));
                tableString.Add(CreateTitleString(h.Number, h.Name, longNameStyle));
                var parts = h.Parts.OrderBy(n => n.Key.ID_element);
                foreach (var i in parts)
                {
                    // Arguments map in order: the dictionary value to the number column, then long
                    // name, ID_element, code, supplier, unit, quantity, weight and comment.
                    tableString.Add(CreateSpecificationString(i.Value, i.Key.LongName, i.Key.ID_element, i.Key.Code, i.Key.Supplier, i.Key.Unit, i.Key.QuantityToString, i.Key.WeightToString, i.Key.Comment));
                }

                var headers2 = h.Headers.OrderBy(n => n.Order);
                foreach (var sub_h in headers2)
                {
                    tableString.Add(CreateTitleString("", "", longNameStyle2));
                    tableString.Add(CreateTitleString(sub_h.Number, sub_h.Name, longNameStyle2));
                    var parts2 = sub_h.Parts.OrderBy(n => n.Key.ID_element);
                    foreach (var i in parts2)
                    {
                        tableString.Add(CreateSpecificationString(i.Value, i.Key.LongName, i.Key.ID_element, i.Key.Code, i.Key.Supplier, i.Key.Unit, i.Key.QuantityToString, i.Key.WeightToString, i.Key.Comment));
                    }
                }
            }
            #endregion

            #region Сохранение временных файлов и упаковка в odt
            // content.xml must be saved before zipping, because the zip reads the files on disk,
            // not the in-memory tree.
            contentString.Save(contentStringPath);
            // Repacks the whole temp folder recursively into filename; only the extracted copy of
            // the template was edited.
            zip.CreateZip(filename, Path.Combine(DAL.resourcesFolder, "temp"), true, null);

            // Удаление временной папки
            if (Directory.Exists(tempFolder))
            {
                DirectoryInfo di = new DirectoryInfo(tempFolder);
                di.Delete(true);
            }
            #endregion
        }

        #region Вспомогательные методы
        /// <summary>
        /// Builds one nine-cell part row in which every cell has value-type string. The first cell
        /// uses the A2 cell style and the rest use B2. Every paragraph uses the body text style
        /// except the name, which uses its own paragraph style from the template. Quantity and
        /// weight are written as paragraph text, so they appear as strings, not numeric cells.
        /// </summary>
        static private XElement CreateSpecificationString(string number,string name, string mark, string code, string originFactory, string unit, string count, string weight, string comment)
        {
            // Title rows use the same row style name, so spacer, heading and part rows share row
            // formatting.
            return new XElement(table + "table-row", new XAttribute(table + "style-name", "Таблица4.2"),
                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.A2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),                                
                                                    number)),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Наименование"),                                
                                                    name)),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                    mark)),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                    code)),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                    originFactory)),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                    unit)),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                    count)),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                    weight)),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                    comment))
                        );
        }
        /// <summary>
        /// Builds a heading row with position in the first cell and longName in the second, styled
        /// by longNameStyle. The other seven cells hold empty paragraphs so the row still has nine
        /// cells like a part row. Passing an empty position and longName gives the blank spacer
        /// rows.
        /// </summary>
        static private XElement CreateTitleString(string position, string longName, string longNameStyle)
        {
            // Any style other than the first heading style is replaced by the second, so only
            // those two paragraph styles can reach a heading cell.
            if (longNameStyle != "Заголовок 1")
            {
                longNameStyle = "Заголовок 2";
            }

            return new XElement(table + "table-row", new XAttribute(table + "style-name", "Таблица4.2"),
                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.A2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                    position)),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", longNameStyle),
                                                    longName)),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                     "")),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                     "")),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                     "")),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                     "")),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                     "")),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                     "")),

                        new XElement(table + "table-cell", new XAttribute(table + "style-name", "Таблица4.B2"),
                                                           new XAttribute(office + "value-type", "string"),
                            new XElement(text + "p", new XAttribute(text + "style-name", "Text_20_body"),
                                                     "")));
        }
        #endregion
    }
}
