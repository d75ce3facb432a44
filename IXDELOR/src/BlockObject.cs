/*
 * Holds a block reference on the drawing together with the object data stored in it as XML, and
 * the object's parts. An object can be built from a row of the shared dwgobjects table, from an
 * XML Element, or from a drawing entity, whose XML is read and parsed by the XML constructor
 * before its position is taken. ToXElement writes the same format the XML constructor reads, and
 * Clone round-trips through it. InsertBlockReference adds the reference and then calls SaveToDWG,
 * which writes the XML and the SL_NUM number. GetBillOfMaterials hands out merged copies of the
 * parts for the specification.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Data;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.Windows.Data;

namespace IXDELOR
{
    /// <summary>
    /// Опора или сборка: вхождение блока на чертеже с записанными в нём данными
    /// <seealso cref="DwgObject"/>
    /// </summary>
    public class BlockObject : DwgObject
    {
        /// <summary>
        /// Имя определения блока в чертеже
        /// </summary>
        private string blockName;

        /// <summary>
        /// Точка вставки блока
        /// </summary>
        public Point3d Position { get; private set; }

        /// <summary>
        /// Первая строка наименования
        /// </summary>
        public string Name_firstRow
        {
            // Splits on '\n' and trims a trailing '\r', so "P-1\r\nnote" gives "P-1"; a name
            // without line breaks is returned whole.
            get { return Name.Split('\n')[0].TrimEnd('\r'); }
        }

        /// <summary>
        /// Создание объекта по его идентификатору в общей таблице (dwgobjects)
        /// </summary>
        /// <param name="id">идентификатор в общей базе данных</param>
        public BlockObject(string id)
        {
            // Rows.Find searches by primary key and returns null for an unknown id, so the field
            // reads below would then throw.
            var dataSetRow = DAL.myDataSet.Tables["dwgobjects"].Rows.Find(id);

            // There is no drawing entity yet, so ObjId stays Null until InsertBlockReference sets
            // it; the name is the table id and the number starts empty.
            ObjId = ObjectId.Null;
            Name = dataSetRow.Field<string>("id");
            ObjectType = new TypeOfObject(dataSetRow.Field<string>("id_type"));
            Number = string.Empty;
            // Условное обозначение общее для всех объектов одного типа
            blockName = dataSetRow.Field<string>("id_type");
            Parts = new ObservableCollection<Part>();

            // Each link row becomes a Part with UseInTheBOM true, and a null comment becomes an
            // empty string; rows with the same element are not merged here.
            var parts = DAL.myDataSet.Tables["dwgobjects_elements"].AsEnumerable().Where(n => n.Field<string>("id_dwgobject") == id);
            foreach (var item in parts)
            {
                Parts.Add(new Part(
                    item.Field<string>("id_element"),
                    item.Field<double>("quantity"),
                    true,
                    item.Field<string>("comment") ?? string.Empty));
            }
        }

        /// <summary>
        /// Создание объекта из xml-элемента Element (пользовательская БД, данные в чертеже)
        /// </summary>
        public BlockObject(XElement element)
        {
            Name = element.Attribute("name").Value;
            Number = element.Attribute("number").Value;
            blockName = element.Attribute("blockName").Value;

            // An unknown type is only reported in the editor; the lookup in AvaliableTypes below
            // still needs an entry with this ID, or First() throws.
            var tempType = new TypeOfObject(element.Attribute("type").Value);
            if (tempType.IsUnknownObjectType)
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
                    Environment.NewLine + String.Format("{0} {1} -> {2} - {3}", Properties.Res_Strings.mess_unknownElementType, Name, tempType.ID, tempType.LocalizedName));
            ObjectType = DwgObject.AvaliableTypes.Where(n => n.ID == tempType.ID).First();

            var parts = new ObservableCollection<Part>();
            foreach (XElement xItem in element.Elements("Specification").Elements("Item"))
            {
                // The count is parsed with the en-US culture, as ToXElement writes it, so "2.5"
                // reads the same whatever the user's culture. Every attribute is read through
                // .Value, so an Item missing one throws.
                Part _part = new Part(
                    xItem.Attribute("name").Value,
                    Convert.ToDouble(xItem.Attribute("count").Value, CultureInfo.GetCultureInfo("en-US")),
                    Convert.ToBoolean(xItem.Attribute("sendInSpecification").Value),
                    xItem.Attribute("comment").Value);
                // Items with the same name are summed into one part: counts 2 and 3 of "A" give
                // one "A" with 5, keeping the first item's flag and comment.
                if (parts.Where(n => n.ID_element == _part.ID_element).Any())
                    parts.Where(n => n.ID_element == _part.ID_element).First().Quantity += _part.Quantity;
                else
                    parts.Add(_part);
            }

            Parts = new ObservableCollection<Part>();
            // OrderBy is stable and the second call sets the main key, so parts end up sorted by
            // TargetHeaderOrder and, within equal order, by ID_element.
            foreach (Part part in parts.OrderBy(n => n.ID_element).OrderBy(n => n.TargetHeaderOrder))
                Parts.Add(part);
        }

        /// <summary>
        /// Создание объекта по вхождению блока на чертеже
        /// </summary>
        /// <param name="id">id объекта на чертеже</param>
        public BlockObject(ObjectId id) : this(GetXMLfromCADEntity(id))
        {
            // ObjId is set only after the chained XML constructor has run; the position is read in
            // a separate read-only transaction.
            ObjId = id;
            using (Transaction trans = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
            {
                Position = ((BlockReference)trans.GetObject(id, OpenMode.ForRead)).Position;
                trans.Commit();
            }

            // Only this constructor builds the grouped view and attaches the handlers, so objects
            // from the other two constructors, clones included, have neither set here.
            GroupedParts = new CollectionViewSource();
            GroupedParts.Source = Parts;
            GroupedParts.GroupDescriptions.Add(new PropertyGroupDescription("TargetHeaderName"));

            // Only the parts present now are subscribed; parts added to Parts later are not hooked
            // by this loop.
            foreach (Part item in Parts)
                item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
        }

        /// <summary>
        /// Описание объекта из общей таблицы (dwgobjects.fullName)
        /// </summary>
        public string GetDescription()
        {
            // Looks up by the first line of the name, so a multi-line name still finds its row; a
            // missing row gives an empty description.
            DataRow row = DAL.myDataSet.Tables["dwgobjects"].Rows.Find(Name_firstRow);
            return row == null ? string.Empty : row.Field<string>("fullName");
        }

        /// <summary>
        /// Текст выноски: номер, наименование и комплектующие, идущие в спецификацию
        /// </summary>
        public string BOM()
        {
            // The number line is added only when Number is not blank; then each part with
            // UseInTheBOM adds a line "id - quantity unit".
            string text = string.IsNullOrWhiteSpace(Number) ? Name : Number + Environment.NewLine + Name;
            foreach (Part part in Parts.Where(n => n.UseInTheBOM))
                text += Environment.NewLine + string.Format("{0} - {1} {2}", part.ID_element, part.QuantityToString, part.Unit);
            return text;
        }

        /// <summary>
        /// Оставить в наименовании только первую строку
        /// </summary>
        public void CutName()
        {
            Name = Name_firstRow;
        }

        public BlockObject Clone()
        {
            // Parts become new objects through ToXElement and the XML constructor; ObjId and
            // Position are copied because that constructor does not set them.
            return new BlockObject(ToXElement()) { ObjId = ObjId, Position = Position };
        }

        /// <summary>
        /// Вставка блока в точку (МСК; без точки - указанную пользователем) и запись в него данных объекта
        /// </summary>
        public void InsertBlockReference(Point3d? position = null)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (position == null)
            {
                PromptPointResult ppr = doc.Editor.GetPoint(Environment.NewLine + Properties.Res_Strings.ed_ChooseInsertPoint);
                if (ppr.Status != PromptStatus.OK)
                    return;
                // GetPoint returns a point in the current UCS; it is transformed to world
                // coordinates, in which the BlockReference position is given. On cancel the method
                // returns with nothing changed.
                position = ppr.Value.TransformBy(doc.Editor.CurrentUserCoordinateSystem);
            }
            Position = position.Value;

            using (doc.LockDocument())
            {
                using (Transaction trans = doc.Database.TransactionManager.StartTransaction())
                {
                    BlockTable blockTable = (BlockTable)trans.GetObject(doc.Database.BlockTableId, OpenMode.ForRead);
                    // Блока нет в чертеже: создаётся пустое определение только с атрибутом номера (SL_NUM),
                    // изображение можно дорисовать позже
                    if (!blockTable.Has(blockName))
                    {
                        BlockTableRecord newBlock = new BlockTableRecord();
                        newBlock.Name = blockName;
                        // The block table was opened for read, so it must be upgraded before the
                        // new definition can be added.
                        blockTable.UpgradeOpen();
                        blockTable.Add(newBlock);
                        trans.AddNewlyCreatedDBObject(newBlock, true);
                        AttributeDefinition numberDef = new AttributeDefinition();
                        numberDef.Tag = "SL_NUM";
                        newBlock.AppendEntity(numberDef);
                        trans.AddNewlyCreatedDBObject(numberDef, true);
                    }
                    // blockTable[blockName] now finds either the existing definition or the one
                    // just added in this transaction.
                    BlockTableRecord blockDef = (BlockTableRecord)trans.GetObject(blockTable[blockName], OpenMode.ForRead);
                    BlockTableRecord space = (BlockTableRecord)trans.GetObject(doc.Database.CurrentSpaceId, OpenMode.ForWrite);

                    BlockReference blockRef = new BlockReference(Position, blockDef.ObjectId);
                    // ObjId now points to the new reference, which SaveToDWG needs in order to
                    // write the data.
                    ObjId = space.AppendEntity(blockRef);
                    trans.AddNewlyCreatedDBObject(blockRef, true);

                    // Атрибуты вхождения по определениям блока; номер (SL_NUM) пишет SaveToDWG
                    foreach (ObjectId entId in blockDef)
                    {
                        AttributeDefinition attDef = trans.GetObject(entId, OpenMode.ForRead) as AttributeDefinition;
                        // Constant attributes are skipped; each other definition gets a reference
                        // placed through the block transform.
                        if (attDef == null || attDef.Constant)
                            continue;
                        AttributeReference attRef = new AttributeReference();
                        attRef.SetAttributeFromBlock(attDef, blockRef.BlockTransform);
                        blockRef.AttributeCollection.AppendAttribute(attRef);
                        trans.AddNewlyCreatedDBObject(attRef, true);
                    }
                    trans.Commit();
                }
            }
            // Called after Commit, so the reference already exists in the database; SaveToDWG
            // opens its own transaction.
            SaveToDWG();
        }

        /// <summary>
        /// Представление объекта в виде XML (формат Element)
        /// </summary>
        public override XElement ToXElement()
        {
            // Only FirstTable carries the parts and SecondTable is written empty; the XML
            // constructor reads Items from every Specification element. Booleans are written as
            // "True"/"False", which Convert.ToBoolean reads back.
            XElement firstTable = new XElement("Specification", new XAttribute("name", "FirstTable"));
            foreach (Part part in Parts)
            {
                firstTable.Add(new XElement("Item",
                    new XAttribute("name", part.ID_element),
                    new XAttribute("count", part.Quantity.ToString(new CultureInfo("en-US"))),
                    new XAttribute("sendInSpecification", part.UseInTheBOM.ToString(new CultureInfo("en-US"))),
                    new XAttribute("comment", part.Comment)));
            }

            return new XElement("Element",
                new XAttribute("type", ObjectType.ID),
                new XAttribute("name", Name),
                new XAttribute("number", Number),
                new XAttribute("blockName", blockName),
                new XAttribute("program", Properties.Res_Strings.extentionDataName),
                firstTable,
                new XElement("Specification", new XAttribute("name", "SecondTable")));
        }

        /// <summary>
        /// Сохранить объект в чертеже; номер пишется в атрибут SL_NUM
        /// </summary>
        public override void SaveToDWG()
        {
            try
            {
                // The XML is saved before the attribute is written; any exception is caught, shown
                // in an alert and written with its stack trace to the command line, and not
                // rethrown.
                DwgObject.SaveXMLtoCADEntity(ToXElement(), ObjId);

                Document doc = Application.DocumentManager.MdiActiveDocument;
                using (doc.LockDocument())
                {
                    using (Transaction trans = doc.Database.TransactionManager.StartTransaction())
                    {
                        BlockReference blockRef = (BlockReference)trans.GetObject(ObjId, OpenMode.ForRead);
                        foreach (ObjectId attrId in blockRef.AttributeCollection)
                        {
                            AttributeReference attRef = (AttributeReference)trans.GetObject(attrId, OpenMode.ForWrite);
                            // Only the SL_NUM attribute gets the number; a block without that tag
                            // shows no number.
                            if (attRef.Tag == "SL_NUM")
                                attRef.TextString = Number;
                        }
                        trans.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog(ex.Message);
                string newLine = System.Environment.NewLine;
                var editor = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
                editor.WriteMessage(newLine + ex.Message + newLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Возвращает список комплектующих
        /// </summary>
        public override ObservableCollection<Part> GetBillOfMaterials()
        {
            ObservableCollection<Part> tempParts = new ObservableCollection<Part>();
            foreach (Part part in Parts)
            {
                // Parts with UseInTheBOM false or quantity zero are left out. Copies are made so
                // that summing here, and in BillOfMaterials.AddParts, leaves this object's own
                // parts unchanged: two "A" parts of 2 and 3 yield one copy with 5.
                if (!part.UseInTheBOM || part.Quantity == 0)
                    continue;
                Part _part = new Part(part.ID_element, part.Quantity, part.UseInTheBOM, part.Comment);
                if (tempParts.Where(n => n.ID_element == _part.ID_element).Any())
                    tempParts.Where(n => n.ID_element == _part.ID_element).First().Quantity += _part.Quantity;
                else
                    tempParts.Add(_part);
            }
            return tempParts;
        }
    }
}
