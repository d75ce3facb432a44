using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace IXDELOR
{
    /// <summary>
    /// Specification of the selected drawing objects: the headings of the object types, each with the
    /// parts that fall under it and with sub-headings for the parts' own headings. Quantities of one
    /// element are summed within a heading of an object type.
    /// </summary>
    public class BillOfMaterials
    {
        int objectsRead;

        public List<Header> Headers { get; } = new List<Header>();

        /// <summary>
        /// The specification was made of one pole only, so its technical description can be drawn.
        /// </summary>
        public bool OnePole { get; private set; }

        /// <summary>
        /// Objects without data are skipped.
        /// </summary>
        public BillOfMaterials(List<ObjectId> objectIds, bool flag)
        {
            foreach (ObjectId id in objectIds)
            {
                AddObject(id);
            }
        }

        void AddObject(ObjectId id)
        {
            DwgObject dwgObject;
            switch (DwgObject.GetObjectTypeFromCADEntity(id))
            {
                case DwgObject.GeneralObjectType.BlockObject:
                    dwgObject = new BlockObject(id);
                    break;
                case DwgObject.GeneralObjectType.Conductor:
                    dwgObject = new Conductor(id);
                    break;
                case DwgObject.GeneralObjectType.Trench:
                    dwgObject = new Trench(id);
                    break;
                default:
                    return;
            }

            objectsRead++;
            OnePole = objectsRead == 1 && dwgObject is BlockObject &&
                      DAL.myDataSet.Tables["types_of_dwgobjects"].Rows.Find(dwgObject.ObjectType.ID).Field<bool>("is_pole");
            AddParts(dwgObject.ObjectType, dwgObject.GetBillOfMaterials());
        }

        /// <summary>
        /// A part whose heading is that of the object type stays under it; any other part goes to a
        /// sub-heading of its own heading.
        /// </summary>
        internal void AddParts(TypeOfObject objectType, IEnumerable<Part> parts)
        {
            Header typeHeader = GetHeader(Headers, objectType.TargetHeaderName, objectType.TargetHeaderOrder);
            foreach (Part part in parts)
            {
                Header header = part.TargetHeaderName == typeHeader.Name ? typeHeader : GetHeader(typeHeader.Headers, part.TargetHeaderName, part.TargetHeaderOrder);
                Part samePart = header.Parts.Keys.FirstOrDefault(n => n.ID_element == part.ID_element);
                if (samePart == null)
                    header.Parts.Add(part, string.Empty);
                else
                    samePart.Quantity += part.Quantity;
            }
            Renumber(Headers, string.Empty, 0);
        }

        static Header GetHeader(List<Header> headers, string name, int order)
        {
            Header header = headers.FirstOrDefault(n => n.Name == name);
            if (header == null)
            {
                header = new Header { Name = name, Order = order };
                headers.Add(header);
            }
            return header;
        }

        /// <summary>
        /// Numbers follow the order in which the exports print: within a heading its parts by
        /// ID_element come first ("1.1", "1.2"), then its sub-headings ("1.3") with their parts ("1.3.1").
        /// </summary>
        static void Renumber(List<Header> headers, string prefix, int count)
        {
            foreach (Header header in headers.OrderBy(n => n.Order))
            {
                header.Number = prefix + ++count;
                int i = 0;
                foreach (Part part in header.Parts.Keys.OrderBy(n => n.ID_element).ToList())
                {
                    header.Parts[part] = header.Number + "." + ++i;
                }
                Renumber(header.Headers, header.Number + ".", i);
            }
        }

        public class Header
        {
            public int Order { get; set; }
            public string Number { get; set; }
            public string Name { get; set; }
            public List<Header> Headers { get; } = new List<Header>();
            /// <summary>
            /// Each part with its position label.
            /// </summary>
            public Dictionary<Part, string> Parts { get; } = new Dictionary<Part, string>();
        }
    }
}
