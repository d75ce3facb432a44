/*
 * Abstract base for an object tied to a drawing entity: it holds a name, a type, a number and an
 * observable list of parts, and each change is written back to the entity through the abstract
 * SaveToDWG. The property setters and the two part commands all end in SaveToDWG, so the in-memory
 * state and the stored copy stay in step. Storage keeps an XML document as text in an Xrecord,
 * under one fixed key in the entity's extension dictionary. The static helpers write that record,
 * read it back, and classify an entity by its CAD type together with the root name of the stored
 * XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Geometry;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Data;

namespace IXDELOR
{
    /// <summary>
    /// Element conductor or trench contents
    /// </summary>
    public abstract class DwgObject :INotifyPropertyChanged
    {
        private string name;
        private TypeOfObject objectType;
        private string number;
        private ObservableCollection<Part> parts;
        private CollectionViewSource groupedParts;
        private Part selectedPart;

        /// <summary>
        /// Each command is created on first access and then cached, so a bound view always gets the
        /// same instance.
        /// </summary>
        private RelayCommand deletePart;
        private RelayCommand addPart;

        protected DwgObject() {}

        public ObjectId ObjId { get; set; }

        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }

        public TypeOfObject ObjectType
        {
            get { return objectType; }
            set { objectType = value; OnPropertyChanged("ObjectType"); }
        }

        public string Number
        {
            get { return number; }
            set { number = value; OnPropertyChanged("Number"); }
        }

        public ObservableCollection<Part> Parts
        {
            get { return parts; }
            set { parts = value; OnPropertyChanged("Parts"); }
        }

        public CollectionViewSource GroupedParts
        {
            get { return groupedParts; }
            set { groupedParts = value; OnPropertyChanged("GroupedParts"); }
        }

        /// <summary>
        /// The setter raises no change notification, so changing the selection never triggers a
        /// save; it only tells DeletePart which item to remove.
        /// </summary>
        public Part SelectedPart
        {
            get { return selectedPart; }
            set { selectedPart = value; }
        }

        /// <summary>
        /// Builds one TypeOfObject per row of the "types_of_dwgobjects" table, using its "id_type"
        /// column, then copies them into a new collection ordered by LocalizedName.
        /// </summary>
        private static ObservableCollection<TypeOfObject> GetAvaliableTypes()
        {
            ObservableCollection<TypeOfObject> _avaliableCollection = new ObservableCollection<TypeOfObject>();
            foreach (DataRow row in IXDELOR.DAL.myDataSet.Tables["types_of_dwgobjects"].Rows)
            {
                _avaliableCollection.Add(new TypeOfObject(row.Field<string>("id_type")));
            }

            var sorted_avaliableCollection = from n in _avaliableCollection orderby n.LocalizedName select n;

            ObservableCollection<TypeOfObject> _observAvailableCollection = new ObservableCollection<TypeOfObject>();
            foreach (var type in sorted_avaliableCollection)
            {
                _observAvailableCollection.Add(type);
            }

            return _observAvailableCollection;
        }

        /// <summary>
        /// Filled once by the static initializer, so the DAL data set must already hold the table
        /// before the class is first used; rows added later do not appear.
        /// </summary>
        static ObservableCollection<TypeOfObject> avaliableTypes = GetAvaliableTypes();

        public static ObservableCollection<TypeOfObject> AvaliableTypes
        {
            get { return avaliableTypes; }
        }


        public RelayCommand DeletePart
        {
            get
            {
                return deletePart ??
                  (deletePart = new RelayCommand(obj =>
                  {
                      // With nothing selected the command does nothing and nothing is saved.
                      if (SelectedPart != null)
                      {
                          Parts.Remove(SelectedPart);
                          this.SaveToDWG();
                      }
                  }));
            }
        }

        public RelayCommand AddPart
        {
            get
            {
                return addPart ??
                  (addPart = new RelayCommand(obj =>
                  {
                      // The dialog is given the current Parts, so it can take the parts already
                      // present into account.
                      Form1_Elements formElements = new Form1_Elements(Form1_Elements.filterMode.select_check, this.Parts);

                      Application.ShowModalDialog(formElements);

                      if (formElements.DialogResult == System.Windows.Forms.DialogResult.OK)
                      {
                          Part newItem = new Part(formElements.selectedItemName, 1d, true, "");
                          // The handler makes later edits to this part's own properties save the
                          // whole object, not only adding it to the list.
                          newItem.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(item_PropertyChanged);

                          this.Parts.Add(newItem);
                          this.SaveToDWG();
                      }
                      // The form is disposed whether the user confirmed or cancelled.
                      formElements.Dispose();
                  }));

            }
        }

        #region INotifyPropertyChanged Members

        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The save happens only when at least one handler is subscribed, so with no listener a new
        /// value stays in memory and is not written to the drawing.
        /// </summary>
        internal virtual void OnPropertyChanged(string prop)//Отвечает за обработку события изменения значения свойства
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
                this.SaveToDWG();
            }
        }

        /// <summary>
        /// Attached to individual parts so that a change inside a part persists its owning object.
        /// </summary>
        protected void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.SaveToDWG();
        }
        #endregion

        #region Methods

        public abstract void SaveToDWG();
        //
        // Экспорт класса в xml Element
        //
        public abstract XElement ToXElement();

        public abstract ObservableCollection<Part> GetBillOfMaterials();
        //
        // Сохранение содержимого в CAD
        //
        protected static void SaveXMLtoCADEntity(XElement xData, ObjectId id)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            // A lock is needed because the entity and its dictionary are opened for write from UI
            // code.
            using (doc.LockDocument())
            {
                using (Transaction trans = doc.Database.TransactionManager.StartTransaction())
                {
                    try
                    {
                        // The last argument forces the open even when the entity sits on a locked
                        // layer; an erased entity is not opened.
                        Entity entity = (Entity)trans.GetObject(id, OpenMode.ForWrite, false, true);
                        if (entity.ExtensionDictionary.IsNull)
                        {
                            entity.CreateExtensionDictionary();
                        }

                        DBDictionary eDict = (DBDictionary)trans.GetObject(entity.ExtensionDictionary, OpenMode.ForWrite, false, true);
                        // An existing entry under the key is removed before SetAt, so the entity
                        // holds only one record for it.
                        if (eDict.Contains("SOLDELIX_IXDELOR_v1.0"))
                            eDict.Remove("SOLDELIX_IXDELOR_v1.0");

                        Xrecord myXrecord = new Xrecord();
                        myXrecord.Data = new ResultBuffer(new TypedValue((int)DxfCode.Text,xData.ToString()));
                        eDict.SetAt("SOLDELIX_IXDELOR_v1.0", myXrecord);
                        // The new Xrecord must be registered with the transaction, or it would not
                        // be added to the database when Commit runs.
                        trans.AddNewlyCreatedDBObject(myXrecord, true);
                        trans.Commit();
                        
                    }
                    catch (Autodesk.AutoCAD.Runtime.Exception ex)
                    {
                        throw;
                    }
                }
            }
        }
        //
        // Чтение из CAD и конвертация в XML
        //
        public static XElement GetXMLfromCADEntity(ObjectId id)
        {
            using (Transaction trans = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
            {
                try
                {
                    Entity entity = (Entity)trans.GetObject(id, OpenMode.ForRead);

                    // check if there're an extension dictionary
                    if (entity.ExtensionDictionary.IsNull)
                    {
                        // Committing a read-only transaction just ends it; the early returns do
                        // this before leaving.
                        trans.Commit();
                        return null;
                    }

                    // open the extension dictionary and check if the soldelix key is inside
                    DBDictionary eDict = (DBDictionary)trans.GetObject(entity.ExtensionDictionary, OpenMode.ForRead);
                    String SoldelixKey = "SOLDELIX_IXDELOR_v1.0";
                    if (!eDict.Contains(SoldelixKey))
                    {
                        trans.Commit();
                        return null;
                    }

                    // Open the Xrecord object which represent our data
                    ObjectId SOLDELIXId = eDict.GetAt(SoldelixKey);
                    TypedValue[] data = ((Xrecord)trans.GetObject (SOLDELIXId, OpenMode.ForRead)).Data.AsArray();
                    trans.Commit();
                    return XElement.Parse(data[0].Value.ToString());
                }
                catch (Autodesk.AutoCAD.Runtime.Exception ex)
                {
                    throw;
                }
            }
        }


        /// <summary>
        /// Broad kinds of objects that GetObjectTypeFromCADEntity can report.
        /// </summary>
        public enum GeneralObjectType
        {
            BlockObject,
            Conductor,
            Trench,
            Unknown
        }

        /// <summary>
        /// Reads the XML in its own transaction first, then opens the entity again to test its
        /// exact runtime type.
        /// </summary>
        public static GeneralObjectType GetObjectTypeFromCADEntity(ObjectId id)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            XElement xmlData = GetXMLfromCADEntity(id);
            if (xmlData == null)
                return GeneralObjectType.Unknown;

            using (Transaction trans = doc.Database.TransactionManager.StartTransaction())
            {
                Entity entity = trans.GetObject(id, OpenMode.ForRead) as Entity;

                // The exact type is compared, so subclasses of BlockReference do not match. For
                // example, a BlockReference whose root element is "Trench" falls through to
                // Unknown.
                if (entity.GetType() == typeof(BlockReference) && (xmlData.Name == "Element"))
                    return GeneralObjectType.BlockObject;
                else if (entity.GetType() == typeof(Polyline))
                {
                    // Only a Polyline accepts the trench and conductor names; a Polyline whose
                    // root is "Element" returns Unknown.
                    if (xmlData.Name == "Trench" || xmlData.Name == "TrenchObject")
                        return GeneralObjectType.Trench;
                    else if (xmlData.Name == "Conductor" || xmlData.Name == "PlineObject")
                        return GeneralObjectType.Conductor;

                    return GeneralObjectType.Unknown;
                }
                else
                    return GeneralObjectType.Unknown;
            }

        }

        #endregion

    }
}
