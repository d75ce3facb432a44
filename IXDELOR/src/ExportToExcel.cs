/*
 * Writes a bill of materials into a copy of an xlsx template. The template is unpacked into a temp
 * folder, the first worksheet and the shared-string table are edited as XML, and the folder is
 * zipped into the target file. Specification_to_xlsx drives these steps and NewRow builds each
 * nine-column row. NewCell turns each non-empty value into an index into the static sharedStrings
 * list. That list must first be seeded with the template's strings in their file order, so the
 * indices used by the kept first row stay valid. The temp folder is deleted before extraction and
 * again after packing.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Linq;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System;

namespace IXDELOR
{
    static class ExportToExcel
    {
        /// <summary>
        /// Static list shared by the export method and NewCell. A string's position here is the
        /// number a cell stores, so during an export entries are only appended and never reordered.
        /// </summary>
        static List<string> sharedStrings = new List<string>();                // Хранилище строк таблицы
        static XNamespace xmlns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        static XNamespace x14ac = "http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac";
        
        public static void Specification_to_xlsx(string filename, BillOfMaterials bom)
        {
            #region Подготовка XML файлов в папке Temp

            string sourceFile = Path.Combine(DAL.resourcesFolder, "specification.xlsx");    // Путь к шаблону
            string tempFolder = Path.Combine(DAL.resourcesFolder, "temp");                  // Путь к временной папке
            // A leftover folder from an earlier run is removed so the extracted template files are
            // not mixed with stale ones.
            if (Directory.Exists(tempFolder))                                               // Удаление временной папки, если она есть в папке specification
            {
                DirectoryInfo di = new DirectoryInfo(tempFolder);
                di.Delete(true);
            }
            FastZip zip = new FastZip();
            zip.ExtractZip(sourceFile, tempFolder, null);               // Распаковка xlsx-файла
            string sheet1Path = Path.Combine(tempFolder, "xl/worksheets/sheet1.xml");
            string sharedStringsPath = Path.Combine(tempFolder, "xl/sharedStrings.xml");
            XElement sheet1 = XElement.Load(sheet1Path);
            XElement sharedString = XElement.Load(sharedStringsPath);
            XElement sheet1Data = sheet1.Element(xmlns + "sheetData");

            #endregion

            #region Чтение xlsx файла-шаблона

            // Cleared because the static list would still hold strings from a previous export.
            // Seeding it in file order makes index n match the n-th string element of
            // sharedStrings.xml.
            sharedStrings.Clear();
            foreach (var item in sharedString.Elements())
            {
                sharedStrings.Add(item.Value);
            }

            #endregion

            #region Заполнение заготовки документа

            // Keeps only the template's first row and drops every later row, which is why
            // numbering resumes at row 2.
            sheet1.Descendants(xmlns + "row").Skip(1).Remove();
            Int32 position = 2;                                                              // Позиция строки в таблице
            var headers = bom.Headers.OrderBy(n => n.Order);
            foreach (var h in headers)
            {
                // Each top-level header produces a blank row, a Header1 row and its parts sorted
                // by ID_element. Each of its subheaders then adds a blank row, a Header2 row and
                // its own parts. Example: one header with two parts and no subheaders fills row 2
                // (blank), row 3 (header) and rows 4–5 (parts), and row 6 gets the Last style.
                sheet1Data.Add(NewRow(position.ToString(), Format.Normal,   "", "", "", "", "", "", "", "", ""));
                position++;
                sheet1Data.Add(NewRow(position.ToString(), Format.Header1,   h.Number, h.Name, "", "", "", "", "", "", ""));
                position++;

                var parts = h.Parts.OrderBy(n => n.Key.ID_element);
                foreach (var i in parts)
                {
                    sheet1Data.Add(NewRow(position.ToString(), Format.Normal, i.Value, i.Key.LongName, i.Key.ID_element, i.Key.Code, i.Key.Supplier, i.Key.Unit, i.Key.QuantityToString, i.Key.WeightToString, i.Key.Comment));
                    position++;
                }

                var headers2 = h.Headers.OrderBy(n => n.Order);
                foreach (var sub_h in headers2)
                {
                    sheet1Data.Add(NewRow(position.ToString(), Format.Normal,   "", "", "", "", "", "", "", "", ""));
                    position++;
                    sheet1Data.Add(NewRow(position.ToString(), Format.Header2,   sub_h.Number, sub_h.Name, "", "", "", "", "", "", ""));
                    position++;

                    var parts2 = sub_h.Parts.OrderBy(n => n.Key.ID_element);
                    foreach (var i in parts2)
                    {
                        sheet1Data.Add(NewRow(position.ToString(), Format.Normal, i.Value, i.Key.LongName, i.Key.ID_element, i.Key.Code, i.Key.Supplier, i.Key.Unit, i.Key.QuantityToString, i.Key.WeightToString, i.Key.Comment));
                        position++;
                    }
                }
            }            
            // The closing row is added even when bom has no headers, in which case it lands on row
            // 2.
            sheet1Data.Add(NewRow(position.ToString(), Format.Last,   "", "", "", "", "", "", "", "", ""));            
            position++;

            // All old string elements are dropped and re-added from the list, which still starts
            // with the template's strings in their original order. Both old and new cell indices
            // therefore keep pointing at the right text.
            sharedString.Elements(xmlns + "si").Remove();
            // Добавление строк в sharedstring
            foreach (var item in sharedStrings)
            {
                sharedString.Add(new XElement(xmlns + "si", new XElement(xmlns + "t", item)));
            }
            // Указываем новое количество строк в таблице
            sharedString.Attribute("count").Value = sharedString.Attribute("uniqueCount").Value = sharedStrings.Count.ToString();

            #endregion

            #region Сохранение временных файлов и упаковка в xlsx            
            sheet1.Save(sheet1Path);
            sharedString.Save(sharedStringsPath);
            // Packs the edited temp folder recursively into filename; the template file itself is
            // never changed.
            zip.CreateZip(filename, Path.Combine(DAL.resourcesFolder, "temp"), true, null);
            if (Directory.Exists(tempFolder))                                               // Удаление временной папки
            {
                DirectoryInfo di = new DirectoryInfo(tempFolder);
                di.Delete(true);
            }
            #endregion
        }

        #region Вспомогательные методы
        enum Format {Normal, Header1, Header2, Last }
        /// <summary>
        /// Builds row number with cells A to I. Column B takes style_name and the other eight cells
        /// take style_number; both are cell-format indices into the template's styles. Any unknown
        /// format falls back to the Normal pair.
        /// </summary>
        static XElement NewRow(string number, Format f, string v1, string v2, string v3, string v4, string v5, string v6, string v7, string v8, string v9)
        {
            string style_number = "7";
            string style_name = "8";
            switch (f)
            {
                case Format.Normal:
                    style_number = "7";
                    style_name = "8";
                    break;
                case Format.Header1:
                    style_number = "5";
                    style_name = "6";
                    break;
                case Format.Header2:
                    style_number = "5";
                    style_name = "12";
                    break;
                case Format.Last:
                    style_number = "9";
                    style_name = "10";
                    break;
                default:
                        style_number = "7";
                        style_name = "8";
                        break;
            }
            return new XElement(xmlns + "row", new XAttribute("r", number),
                                               new XAttribute("spans", "1:9"),
                                               new XAttribute(x14ac + "dyDescent", "0.25"),
                                               NewCell(v1, "A", number, style_number),
                                               NewCell(v2, "B", number, style_name),
                                               NewCell(v3, "C", number, style_number),
                                               NewCell(v4, "D", number, style_number),
                                               NewCell(v5, "E", number, style_number),
                                               NewCell(v6, "F", number, style_number),
                                               NewCell(v7, "G", number, style_number),
                                               NewCell(v8, "H", number, style_number),
                                               NewCell(v9, "I", number, style_number));
        }
        /// <summary>
        /// Returns a cell at letter plus number with the given style, and an empty value yields a
        /// styled cell with no content. Otherwise the value is found with a linear IndexOf or
        /// appended, so equal strings share one index. Example: with 12 strings already in the list
        /// (indices 0 to 11), a new value is stored at Count − 1 = 12, and a later cell with the
        /// same value gets 12 from IndexOf.
        /// </summary>
        static XElement NewCell(string value, string letter, string number, string style)
        {
            XElement cell = new XElement(xmlns + "c", new XAttribute("r", letter + number),
                              new XAttribute("s", style));
            if (value == string.Empty)
                return cell;

            int i = sharedStrings.IndexOf(value);
            if (i == -1)
            {
                sharedStrings.Add(value);
                cell.Add(new XAttribute("t", "s"),
                         new XElement(xmlns + "v", (sharedStrings.Count - 1)));                         
            }
            else
            {
                cell.Add(new XAttribute("t", "s"),
                         new XElement(xmlns + "v", i));
            }
            return cell;
        }
        #endregion
    }
}
