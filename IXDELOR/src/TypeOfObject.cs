#pragma warning disable
using System;
using System.Data;
using System.Xml.Serialization;

namespace IXDELOR
{
    /// <summary>
    /// Класс, определяющий тип объекта на плане в AutoCAD. 
    /// </summary>
    public class TypeOfObject
    {
        /// <summary>
        /// Ид типа объекта на плане (без учета текущего языка)
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Локализованное наименование типа объекта на плане
        /// </summary>
        public string LocalizedName { get; set; }
        
        /// <summary>
        /// Логическое значение != 0, если тип объекта неизвествен
        /// </summary>
        public bool IsUnknownObjectType { get; set; }
  
        /// <summary>
        /// Наименование заголовка спецификации, в которую должен попадать данный тип объекта на плане
        /// </summary>
        [XmlIgnore]
        public string TargetHeaderName
        {
            // Computed on every read from the shared DataSet, so it reflects the current language;
            // it is marked XmlIgnore so serialization does not store it.
            get
            {
                DataTable tableTypesOfDwgObjects = DAL.myDataSet.Tables["types_of_dwgobjects"];
                DataTable tableSpecificationHeadings = DAL.myDataSet.Tables["specification_headings"];

                // Find on a primary key returns null for a missing row, so an ID absent from
                // types_of_dwgobjects fails here. The constructor avoids that by replacing unknown
                // IDs.
                int headingId = tableTypesOfDwgObjects.Rows.Find(ID).Field<int>("id_heading");
                return DAL.GetLocalizedText(tableSpecificationHeadings.Rows.Find(headingId), "heading");
            }
        }

        /// <summary>
        /// Порядок показа заголовка спецификации, в которую должен попадать данный тип объекта на плане
        /// </summary>
        [XmlIgnore]
        public int TargetHeaderOrder
        {
            // Reads the same chain as TargetHeaderName: object type row, then heading id, then the
            // "order" column of the heading row.
            get
            {
                DataTable tableTypesOfDwgObjects = DAL.myDataSet.Tables["types_of_dwgobjects"];
                DataTable tableSpecificationHeadings = DAL.myDataSet.Tables["specification_headings"];

                int headingId = tableTypesOfDwgObjects.Rows.Find(ID).Field<int>("id_heading");
                return tableSpecificationHeadings.Rows.Find(headingId).Field<int>("order");
            }
        }

        /// <summary>
        /// Конструктор объекта. Требуется для корректной сериализации типа TypeOfObject
        /// </summary>
        public TypeOfObject()
        {
            //Требуется для корректной сериализации данного класса!
        }

        /// <summary>
        /// Конструктор объекта
        /// </summary>
        /// <param name="id">Ид типа объекта на плане (без учета текущего языка)</param>
        public TypeOfObject(string id)
        {
            // ID is set before the lookup so that Rows.Contains tests the requested type. It may
            // later be replaced by a fallback ID.
            ID = id;
            IsUnknownObjectType = false;

            DataTable tableTypesOfDwgObjects = DAL.myDataSet.Tables["types_of_dwgobjects"];
            DataRow trgRow;

            // For an unknown type, "other10" is tried first. If that is also absent, the first row
            // of the table is used and ID is taken from its id_type column, so ID always names an
            // existing row.
            if (!tableTypesOfDwgObjects.Rows.Contains(ID))
            {
                //Такого типа нет в БД, помечаем соответствующим флагом
                IsUnknownObjectType = true;
                //Подставляем тип для прочих объектов
                ID = "other10";

                if (tableTypesOfDwgObjects.Rows.Contains(ID)) 
                    trgRow = DAL.myDataSet.Tables["types_of_dwgobjects"].Rows.Find(ID);
                else
                {
                    // Rows[0] throws on an empty table, so this fallback needs types_of_dwgobjects
                    // to hold at least one row.
                    trgRow = DAL.myDataSet.Tables["types_of_dwgobjects"].Rows[0];
                    ID = trgRow.Field<string>("id_type");
                }
            }
            else
                trgRow = tableTypesOfDwgObjects.Rows.Find(ID);

            // This is reached only if Find returned null, which the Contains checks above should
            // prevent.
            if (trgRow == null) throw new Exception();

            string langCol = DAL.GetLocalizedColumnName("group_name", tableTypesOfDwgObjects);
            // An empty or whitespace-only localized name falls back to the base group_name column.
            // The null-coalescing below only matters when the localized value exists but is not
            // blank.
            if (string.IsNullOrEmpty(trgRow.Field<string>(langCol)) || trgRow.Field<string>(langCol).Trim() == string.Empty)
                LocalizedName = trgRow.Field <string>("group_name");
            else
                LocalizedName = trgRow.Field<string>(langCol) ?? string.Empty;
        }
    }
}
