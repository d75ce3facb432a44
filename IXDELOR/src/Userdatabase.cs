/*
 * Wraps the user object database stored as an XML file whose path comes from the program
 * preferences. The constructor reads the version string and the userElements table, while block
 * definitions are loaded only by a later ReadBlocks call, which relies on the Version set by the
 * constructor. Save writes the whole file back as version 2.0, with blocks from each BlockObject
 * and the table through DataTable.WriteXml. Any missing file or parse failure shows a message box
 * and leaves empty state rather than throwing, so callers always get non-null Blocks and
 * UserElements.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace IXDELOR
{
    /// <summary>
    /// Класс, представляющий собой пользовательскую БД с объектами. По сути является обвязкой для xml-файла, определяемого 
    /// в настройках программы.
    /// </summary>
    public class Userdatabase
    {
        /// <summary>
        /// Список блоков, содержащихся на диске
        /// </summary>
        public List<BlockObject> Blocks { get; set; }
        /// <summary>
        /// Версия пользовательской баззы объектов
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// Таблица, содержаная объекты из пользовательской БД
        /// </summary>
        public DataTable UserElements { get; set; }

        /// <summary>
        /// Конструктор объекта
        /// </summary>
        public Userdatabase()
        {
            // A missing file is not treated as fatal: the user is told, and the object gets an
            // empty list, version "0.0" and an empty table with the normal schema.
            if (!File.Exists(DAL.preferences.UserDBFile))
            {
                MessageBox.Show(Properties.Res_Strings.incorrectPathToUserDB,
                            Properties.Res_Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);

                Blocks = new List<BlockObject>();
                Version = "0.0";
                UserElements = CreateEmptyDataTable();

                return; 
            }
            
            // Blocks starts empty here and is filled only by ReadBlocks.
            Blocks = new List<BlockObject>();

            try
            {
                // Missing version or userElements elements make .Value or the loop below throw,
                // which lands in the catch and resets everything.
                XElement root = XElement.Load(DAL.preferences.UserDBFile);

                //Достаем версию БД
                Version = root.Element("version").Value;

                var elements = root.Element("userElements");

                //Формируем таблицу UserElements из xml
                UserElements = CreateEmptyDataTable();

                // Rows are expected in DocumentElement wrappers holding userElements children, the
                // layout Save produces by calling WriteXml on this table.
                foreach (var xDocElement in elements.Descendants("DocumentElement"))
                {
                    foreach (var xUserElement in xDocElement.Elements("userElements"))
                    {
                        DataRow row = UserElements.NewRow();

                        // Each field is set only when its element is present, so absent fields
                        // keep the column defaults from CreateEmptyDataTable, for example unit
                        // falls back to the localized pieces string.
                        if (xUserElement.Element("id_element") != null)
                            row.SetField("id_element", xUserElement.Element("id_element").Value);
                        if (xUserElement.Element("id_default_heading") != null)
                            row.SetField("id_default_heading", Convert.ToInt32(xUserElement.Element("id_default_heading").Value));
                        if (xUserElement.Element("longName") != null)
                            row.SetField("longName", xUserElement.Element("longName").Value);
                        if (xUserElement.Element("code") != null)
                            row.SetField("code", xUserElement.Element("code").Value);
                        if (xUserElement.Element("originFactory") != null)
                            row.SetField("originFactory", xUserElement.Element("originFactory").Value);
                        if (xUserElement.Element("unit") != null)
                            row.SetField("unit", xUserElement.Element("unit").Value);
                        // Weight is parsed with en-US rules so "12.5" becomes 12.5 whatever the
                        // current culture is.
                        if (xUserElement.Element("weight") != null)
                            row.SetField("weight", Convert.ToDouble(xUserElement.Element("weight").Value, new CultureInfo("en-US")));

                        // The table's primary key is id_element, so a row without it or with a
                        // repeated id throws here, and the catch then discards every row already
                        // read.
                        UserElements.Rows.Add(row);
                    }
                }

                //Для нового варианта, когда удаляются заголовки спецификации, проверяем, что у элементов присутствует существующий ИД заголовка
                foreach (DataRow row in UserElements.Rows)
                {
                    // Elements pointing at a heading that no longer exists in
                    // specification_headings are moved to heading 0; for example a row with
                    // heading 7, after heading 7 is removed, is rewritten as 0.
                    if (!DAL.myDataSet.Tables["specification_headings"].Rows.Contains(row.Field<int>("id_default_heading")))
                        row.SetField("id_default_heading", 0);        
                }

                // Marks every loaded row, including the heading resets just made, as unchanged, so
                // only later edits appear as modifications.
                UserElements.AcceptChanges();
            }
            catch (Exception e)
            {
                // Partially read data is dropped and the same empty state as for a missing file is
                // set, so the object is usable either way.
                MessageBox.Show("Файл пользовательской БД поврежден или имеет неверный формат." + Environment.NewLine + Environment.NewLine + e.Message + Environment.NewLine + Environment.NewLine + "Проверьте настройки.",
                            Properties.Res_Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);

                Blocks = new List<BlockObject>();
                Version = "0.0";
                UserElements = CreateEmptyDataTable();
            }

            
        }

        /// <summary>
        /// Метод, десериализующий объекты класса BlockObject, записанные в файле пользовательской БД.
        /// </summary>
        public void ReadBlocks()
        {
            // Each successful call appends to Blocks without clearing it first; only the failure
            // paths replace the list.
            try
            {
                XElement root = XElement.Load(DAL.preferences.UserDBFile);

                // The format is chosen by the Version read in the constructor: "2.0" files hold
                // Element children, "1.1" files hold BlockObject children that are converted
                // first. Any other value, including "0.0" after a failed constructor load, ends in
                // the error branch.
                if (Version == "2.0")
                    foreach (var element in root.Element("blocks").Elements("Element"))
                        Blocks.Add(new BlockObject(element));
                else if (Version == "1.1")
                {
                    //Мы в версию 2.0 переходили (перешли?) по схеме - конвертируем прочитанное в формат v.2.0, 
                    //затем формируем блоки BlockObject.
                    foreach (var element in root.Element("blocks").Elements("BlockObject"))
                    {
                        // Converting first lets one BlockObject constructor serve both file
                        // formats.
                        XElement newVersion = ConvertFromOldStyleToNew(element);
                        Blocks.Add(new BlockObject(newVersion));
                    }
                }
                else
                {
                    MessageBox.Show("Файл пользовательской БД поврежден или имеет неверный формат." + Environment.NewLine + "Проверьте настройки.",
                                    Properties.Res_Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // Unknown versions leave no blocks rather than some blocks.
                    Blocks = new List<BlockObject>();
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Файл пользовательской БД поврежден или имеет неверный формат." + Environment.NewLine + Environment.NewLine + e.Message + Environment.NewLine + Environment.NewLine + "Проверьте настройки.",
                                Properties.Res_Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Any read failure, including a missing element during conversion, empties the
                // list after telling the user.
                Blocks = new List<BlockObject>();
                return;
            }
        }

        /// <summary>
        /// Метод для конвертации старого варианта хранения блоков в новый.
        /// </summary>
        /// <param name="old">XML-элемент, содержащий старую версию блока.</param>
        /// <returns> XML-элемент, содержащий новую версию блока</returns>
        private XElement ConvertFromOldStyleToNew(XElement old)
        {
            // The program attribute is taken from the extentionDataName resource string.
            string programName = Properties.Res_Strings.extentionDataName;
            // ObjectType, Name, Number and BlockName become attributes of the new Element; if any
            // of them is missing, reading .Value throws and the caller's catch handles it.
            XElement newElement = new XElement("Element", new XAttribute("type", old.Element("ObjectType").Value),
                                                          new XAttribute("name", old.Element("Name").Value),
                                                          new XAttribute("number", old.Element("Number").Value),
                                                          new XAttribute("blockName", old.Element("BlockName").Value),
                                                          new XAttribute("program", programName));


            // Both specifications are created, but only the first receives items; the second is
            // written out empty.
            XElement spec1 = new XElement("Specification", new XAttribute("name", "FirstTable"));
            XElement spec2 = new XElement("Specification", new XAttribute("name", "SecondTable"));

            //Формируем первую спецификацию
            foreach (var part in old.Element("Table_1").Descendants("DocumentElement").First().Elements())
                spec1.Add(new XElement("Item", new XAttribute("name", part.Element("item_name").Value),
                                               new XAttribute("count", part.Element("item_count").Value),
                                               new XAttribute("sendInSpecification", part.Element("sendInSpecification").Value),
                                               new XAttribute("comment", part.Element("comment").Value)));

            //Формируем коллекцию, объединяющую первую и вторую спецификации
            foreach (var part in old.Element("Table_2").Descendants("DocumentElement").First().Elements())
            {
                // Items are matched by name, so Table_2 entries are merged into the first
                // specification instead of being duplicated.
                if (spec1.Elements("Item").Where(n => n.Attribute("name").Value == part.Element("item_name").Value).Any())
                {
                    //Уже в спецификации присутствует выбранный элемент, увеличиваем его количество.
                    XElement item = spec1.Elements("Item").Where(n => n.Attribute("name").Value == part.Element("item_name").Value).First();
                    // Counts are parsed and written with en-US rules; for example Table_1 item "A"
                    // with count 2 plus Table_2 item "A" with 1.5 gives count "3.5".
                    double existingCount = Convert.ToDouble(item.Attribute("count").Value, new CultureInfo("en-US"));
                    double addedCount = Convert.ToDouble(part.Element("item_count").Value, new CultureInfo("en-US"));
                    item.Attribute("count").Value = (existingCount + addedCount).ToString(new CultureInfo("en-US"));
                    // After merging, the comment is cleared because the merged item no longer
                    // matches one source row.
                    item.Attribute("comment").Value = string.Empty;
                }
                else
                {
                    //В спецификации нет такого элемента, добавляем его.
                    spec1.Add(new XElement("Item", new XAttribute("name", part.Element("item_name").Value),
                                                   new XAttribute("count", part.Element("item_count").Value),
                                                   new XAttribute("sendInSpecification", part.Element("sendInSpecification").Value),
                                                   new XAttribute("comment", part.Element("comment").Value)));
                }
            }


            newElement.Add(spec1);
            newElement.Add(spec2);

            return newElement;
        }

        /// <summary>
        /// Метод, сериализующий объекты класса BlockObject и записывающий их в файл пользовательской БД.
        /// </summary>
        public void Save()
        {
            // Save only overwrites an existing file and never creates one; with no file it warns
            // and writes nothing.
            if (!File.Exists(DAL.preferences.UserDBFile))
            {
                MessageBox.Show(Properties.Res_Strings.incorrectPathToUserDB,
                               Properties.Res_Strings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            //Формируем новый xml с контентом
            XElement container = new XElement("Userdatabase");

            XElement version = new XElement("version");
            // Always written as 2.0, since blocks are serialized in the new Element form even when
            // they were read from a 1.1 file.
            version.Value = "2.0";
            container.Add(version);

            XElement blocks = new XElement("blocks");
            foreach (var block in Blocks)
                blocks.Add(block.ToXElement());
            container.Add(blocks);

            XElement userElements = new XElement("userElements");
            // WriteXml output goes straight into the userElements element; disposing the writer
            // completes the write before the element is attached and saved.
            using (XmlWriter writer = userElements.CreateWriter())
            {
                UserElements.WriteXml(writer);
            }
            container.Add(userElements);

            container.Save(DAL.preferences.UserDBFile);

        }

        /// <summary>
        /// Метод, формирующий пустую таблицу данных для хранения пользовательских элементов.
        /// </summary>
        /// <returns></returns>
        private static DataTable CreateEmptyDataTable()
        {
            DataTable table = new DataTable("userElements");

            // The column set and the defaults below match the fields the constructor reads, so
            // NewRow gives 0 for the heading, empty strings for text and localized pieces for
            // unit, while weight stays DBNull when absent.
            table.Columns.Add("id_default_heading", Type.GetType("System.Int32"));
            table.Columns.Add("id_element", Type.GetType("System.String"));
            table.Columns.Add("longName", Type.GetType("System.String"));
            table.Columns.Add("code", Type.GetType("System.String"));
            table.Columns.Add("originFactory", Type.GetType("System.String"));
            table.Columns.Add("unit", Type.GetType("System.String"));
            table.Columns.Add("weight", Type.GetType("System.Double"));

            table.Columns["id_default_heading"].DefaultValue = 0;
            table.Columns["longName"].DefaultValue = string.Empty;
            table.Columns["code"].DefaultValue = string.Empty;
            table.Columns["originFactory"].DefaultValue = string.Empty;
            table.Columns["unit"].DefaultValue = Properties.Res_Strings.units_pcs;

            // The primary key on id_element allows lookup by element id and makes the table reject
            // rows with a null or repeated id.
            table.PrimaryKey = new DataColumn[] { table.Columns["id_element"] };

            return table;
        }
    }
}
