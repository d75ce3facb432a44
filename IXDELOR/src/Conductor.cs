/*
 * Represents one conductor drawn as a polyline in an AutoCAD drawing, together with its length
 * figures, support identifiers and part lists, which are kept as XML on the drawing entity. A
 * conductor is built either new from a database row by its key, or by reading the XML back from an
 * existing entity. ToXElement writes the same element names and en-US number format that the
 * ObjectId constructor parses, so the two must change together. The Length getter combines the
 * drawing or overridden length with the multiplier, the percentage and the fixed additions.
 * CalculationText and GetBillOfMaterials both read Length, so the rounding preference also changes
 * the shown formula and every per-metre part quantity.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Globalization;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Data;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using System.Windows.Data;

namespace IXDELOR
{
    public class Conductor : CADPolyLine
    {
        #region поля  и свойства

        /// <summary>
        /// Percentage added on top of the multiplied base length, so 2 means a factor of 1.02 in
        /// Length. Its setter, like the setters of the other three length inputs, also raises
        /// CalculationText because that text is rebuilt from these values on every read.
        /// </summary>
        private double additionalPercent;
        /// <summary>
        /// Добавочная длина проводника в %
        /// </summary>
        public double AdditionalPercent
        {
            get { return additionalPercent; }
            set
            {
                additionalPercent = value;
                OnPropertyChanged("AdditionalPercent");
                OnPropertyChanged("CalculationText");
            }
        }

        /// <summary>
        /// Whole-number factor applied to the base length; a value of 0 leaves Length equal to just
        /// the two fixed additions.
        /// </summary>
        private int multiplier;
        /// <summary>
        /// Множитель длины
        /// </summary>
        public int Multiplier
        {
            get { return multiplier; }
            set
            {
                multiplier = value;
                OnPropertyChanged("Multiplier");
                OnPropertyChanged ("CalculationText");
            }
        }
        
        /// <summary>
        /// Fixed metres added after the percentage step, so Multiplier and AdditionalPercent do not
        /// scale them.
        /// </summary>
        private double additionalLength1;

        /// <summary>
        /// Добавочная длина 1 в метрах
        /// </summary>
        public double AdditionalLength1
        {
            get { return additionalLength1; }
            set
            {
                additionalLength1 = value;
                OnPropertyChanged("AdditionalLength1");
                OnPropertyChanged("CalculationText");
            }
        }

        private double additionalLength2;

        /// <summary>
        /// Добавочная длина 2 в метрах
        /// </summary>
        public double AdditionalLength2
        {
            get { return additionalLength2; }
            set
            {
                additionalLength2 = value;
                OnPropertyChanged("AdditionalLength2");
                OnPropertyChanged("CalculationText");
            }
        }

        /// <summary>
        /// Итоговая длина проводника
        /// </summary>
        public override double Length
        {
            get
            {
                // Length_redef replaces the length measured in the drawing only while
                // UseRedefLength is set; otherwise the drawing length is used.
                double baseLength = UseRedefLength ? Length_redef : Length_dwg;
                // Example: base 100, Multiplier 3, AdditionalPercent 2 and additions 5 and 1.5
                // give 100 x 3 x 1.02 + 5 + 1.5 = 312.5 before rounding.
                var result = baseLength * Multiplier * (1 + AdditionalPercent / 100) + AdditionalLength1 + AdditionalLength2;
                // A non-negative rounding mode is the digit count passed to Math.Round, which by
                // default rounds midpoints to even, so 312.5 with mode 0 becomes 312.
                if (DAL.preferences.ConductorRoundingMode >= 0)
                {
                    return Math.Round(result, DAL.preferences.ConductorRoundingMode);
                }
                else if (DAL.preferences.ConductorRoundingMode == -1)
                {
                    // Mode -1 rounds up to a whole number, so both 312.5 and 312.01 become 313.
                    return Math.Ceiling(result);
                }
                else if (DAL.preferences.ConductorRoundingMode == -2)
                {
                    // Mode -2 follows the active drawing's LUPREC system variable, the linear unit
                    // precision, so the digit count can differ from one open drawing to another.
                    var LUPREC = Convert.ToInt32(Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("LUPREC"));
                    return Math.Round(result, LUPREC);
                }
                // Any other negative mode, such as -3, returns the result unrounded.
                return result;
            }
        }

        /// <summary>
        /// Калькуляция расчёта длины проводника
        /// </summary>
        public string CalculationText
        {
            get
            {
                // The preference culture decides the decimal separator in every number below, and
                // the unit word is read from the units_meter resource in that same culture.
                CultureInfo culture = DAL.preferences.Culture;
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Properties.Res_Strings));

                //Возвращает калькуляцию расчета длины проводника
                string t_length = UseRedefLength? Length_redef.ToString(culture) : Length_dwg.ToString(culture);
                // The percentage is shown as its factor, so 2 appears as 1.02, matching the middle
                // term of the Length formula.
                string t_perAddition = (1 + AdditionalPercent / 100).ToString(culture);
                // The final figure is the rounded Length, so the example above reads L = 100 x 3 x
                // 1.02 + 5 + 1.5 = 312 followed by the unit, and the terms on the left need not
                // add up exactly to the shown result.
                return String.Format("L = {0} x {1} x {2} + {3} + {4} = {5} {6};",
                                      t_length,
                                      Multiplier.ToString(culture),
                                      t_perAddition,
                                      AdditionalLength1.ToString(culture),
                                      AdditionalLength2.ToString(culture),
                                      Length.ToString(culture),
                                      resources.GetString("units_meter", culture));
            }
        }

        /// <summary>
        /// Start and End hold support identifiers as strings; both constructors leave them empty
        /// rather than null when no support is known.
        /// </summary>
        private string start;
        /// <summary>
        /// Уникальный идентификатор начальной опоры
        /// </summary>
        public string Start
        {
            get { return start; }
            set
            {
                start = value;
                OnPropertyChanged("Start");
            }
        }

        private string end;
        /// <summary>
        /// Уникальный идентификатор конечной опоры
        /// </summary>
        public string End
        {
            get { return end; }
            set
            {
                end = value;
                OnPropertyChanged("End");
            }
        }
        #endregion

        /// <summary>
        /// Создание проводника
        /// </summary>
        /// <param name="id">Ссылка на элемент в БД</param>
        public Conductor(string id)
        {
            // The key is checked first because the lookups in the elements and conductors tables
            // below depend on it.
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }

            //уникальный идентификатор объекта в dwg файле (для линии ObjectId.Null)
            ObjId = ObjectId.Null;

            //Название объекта (первичный ключ)
            Name = DAL.myDataSet.Tables["elements"].Rows.Find(id).Field<string>("id_element");

            //Класс напряжения, ряд проводов, номер АСУ (OHLwire, OHLwire10)
            ObjectType = new TypeOfObject(DAL.myDataSet.Tables["conductors"].Rows.Find(Name).Field<string>("id_type"));

            //Таблица технологической карты
            Number = "0";

            //Список комплектующих
            Parts = new ObservableCollection<Part>();

            //Длина с dwg файла
            Length_dwg = 0;

            //Требуемая длина проводника (мануально выставленная)
            Length_redef = 0;

            //Принудительно использовать "Требуемую длину проводника"
            UseRedefLength = false;

            //Список комплектующих
            Parts_1m = new ObservableCollection<Part>();

            //Добавочный процент длины проводника
            AdditionalPercent = DAL.preferences.AdditionalPercent;

            //Множитель длины
            Multiplier = DAL.myDataSet.Tables["conductors"].Rows.Find(Name).Field<int>("multiplier");

            //Добавочная длина 1
            AdditionalLength1 = 0;

            //Добавочная длина 2
            AdditionalLength2 = 0;

            //Начало
            Start = string.Empty;

            //Конец
            End = string.Empty;
        }

        /// <summary>
        /// Создание проводника
        /// </summary>
        /// <param name="id">Уникальный идентификатор объекта в dwg файле</param>
        public Conductor(ObjectId id)
        {
            // Everything below is restored from the XML stored on the entity, except Length_dwg,
            // which comes from GetPolylineLength instead of a stored value.
            XElement xDoc = DwgObject.GetXMLfromCADEntity(id);
            if (xDoc == null)
            {
                throw new System.Exception();
            }

            //Измение тэга для обратной совместимосли с предыдущими версиями плагина
            if (xDoc.Name == "PlineObject")
            {
                xDoc.Name = "Conductor";
            }

            //уникальный идентификатор объекта в dwg файле
            ObjId = id;

            //Название объекта
            Name = xDoc.Element("Name").Value;

            //Таблица технологической карты
            Number = xDoc.Element("Number").Value;

            // The stored type ID is parsed first so that an unrecognised one can be reported on
            // the command line. The object type is then picked from AvaliableTypes by that ID, and
            // First throws if no available type has it.
            var tempType = new TypeOfObject(xDoc.Element("ObjectType").Value);
            if(tempType.IsUnknownObjectType)
            {
                var editor = Application.DocumentManager.MdiActiveDocument.Editor;
                editor.WriteMessage(Environment.NewLine + String.Format("Объекту '{0}' присвоен неизвестный тип. Заменено на '{1} - {2}'", Name, tempType.ID, tempType.LocalizedName));    
            }

            //Класс напряжения, ряд проводов, номер АСУ (OHLwire, OHLwire10)
            ObjectType = DwgObject.AvaliableTypes.Where(n => n.ID == tempType.ID).First();

            //Требуемая длина проводника
            Length_dwg = GetPolylineLength();

            //Требуемая длина проводника
            Length_redef = Convert.ToDouble(xDoc.Element("Length_redef").Value, CultureInfo.GetCultureInfo("en-US"));

            //Принудительно использовать "Требуемую длину проводника"
            UseRedefLength = Convert.ToBoolean(xDoc.Element("UseRedefLength").Value);

            //Добавочный процент длины проводника
            AdditionalPercent = Convert.ToDouble(xDoc.Element("AdditionalPercent").Value, CultureInfo.GetCultureInfo("en-US"));

            //Множитель длины
            Multiplier = Convert.ToInt32(xDoc.Element("Multiplier").Value, CultureInfo.GetCultureInfo("en-US"));

            //Добавочная длина 1 в метрах
            AdditionalLength1 = Convert.ToDouble(xDoc.Element("AdditionalLength1").Value, CultureInfo.GetCultureInfo("en-US"));

            //Добавочная длина 2 в метрах
            AdditionalLength2 = Convert.ToDouble(xDoc.Element("AdditionalLength2").Value, CultureInfo.GetCultureInfo("en-US"));

            //Начало
            Start = xDoc.Element("Start") == null ? string.Empty : xDoc.Element("Start").Value;

            //Конец
            End = xDoc.Element("End") == null ? string.Empty : xDoc.Element("End").Value;

            // Parts are gathered into temporary lists and merged by ID_element, so two stored Part
            // entries with the same name and quantities 2 and 3 become one part with quantity 5.
            var parts = new ObservableCollection<Part>();
            var parts_1m = new ObservableCollection<Part>();
            // Both part lists are read only when a Parts element exists; without it the conductor
            // starts with two empty lists.
            if (xDoc.Element("Parts") != null)
            {
                // Quantities are parsed with en-US culture to match how ToXElement writes them,
                // and the sendInSpecification text is converted with Convert.ToBoolean.
                foreach (XElement xPart in xDoc.Element("Parts").Elements("Part"))
                {
                    Part _part = new Part(
                        xPart.Attribute("name").Value,
                        Convert.ToDouble(xPart.Attribute("quantity").Value, CultureInfo.GetCultureInfo("en-US")),
                        Convert.ToBoolean(xPart.Attribute("sendInSpecification").Value),
                        xPart.Attribute("comment").Value);
                    if (parts.Select(n => n).Where(n => n.ID_element == _part.ID_element).Any())
                    {
                        parts.Where(n => n.ID_element == _part.ID_element).First().Quantity += _part.Quantity; 
                    }
                    else
                    {
                        parts.Add(_part);
                    }
                }

                // Per-metre parts are merged the same way, but GetBillOfMaterials later multiplies
                // their quantities by Length.
                foreach (XElement xPart in xDoc.Element("Parts_1m").Elements("Part"))
                {
                    Part _part = new Part(
                        xPart.Attribute("name").Value,
                        Convert.ToDouble(xPart.Attribute("quantity").Value, CultureInfo.GetCultureInfo("en-US")),
                        Convert.ToBoolean(xPart.Attribute("sendInSpecification").Value),
                        xPart.Attribute("comment").Value);
                    if (parts_1m.Select(n => n).Where(n => n.ID_element == _part.ID_element).Any())
                    {
                        parts_1m.Where(n => n.ID_element == _part.ID_element).First().Quantity += _part.Quantity; ;
                    }
                    else
                    {
                        parts_1m.Add(_part);
                    }
                }
            }

            // The second OrderBy re-sorts the whole sequence, and because LINQ ordering is stable
            // the result is ordered by TargetHeaderOrder with ID_element order kept inside each
            // header.
            Parts = new ObservableCollection<Part>();
            foreach (Part part in parts.OrderBy(n => n.ID_element).OrderBy(n => n.TargetHeaderOrder))
            {
                Parts.Add(part);
            }

            Parts_1m = new ObservableCollection<Part>();
            foreach (Part part in parts_1m.OrderBy(n => n.ID_element).OrderBy(n => n.TargetHeaderOrder))
            {
                Parts_1m.Add(part);
            }

            // The grouped views wrap the same Part instances as Parts and Parts_1m, grouped by
            // TargetHeaderName; assigning a new collection to either property later leaves its
            // view on the old one.
            GroupedParts = new CollectionViewSource();
            GroupedParts.Source = Parts;
            GroupedParts.GroupDescriptions.Add(new PropertyGroupDescription("TargetHeaderName"));

            GroupedParts_1m = new CollectionViewSource();
            GroupedParts_1m.Source = Parts_1m;
            GroupedParts_1m.GroupDescriptions.Add(new PropertyGroupDescription("TargetHeaderName"));

            // Each loaded part is wired to item_PropertyChanged; this constructor does not
            // subscribe parts added to the collections afterwards.
            foreach (Part item in Parts)
            {
                item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            }

            foreach (Part item in Parts_1m)
            {
                item.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
            }
        }

        private RelayCommand changeWire;
        /// <summary>
        /// The command is created on first access and then reused, so every binding sees the same
        /// instance.
        /// </summary>
        public RelayCommand ChangeWire
        {
            get
            {
                return changeWire ??
                    (changeWire = new RelayCommand(obj =>
                    {
                        // Opens the element picker limited to conductors as a modal AutoCAD
                        // dialog; nothing changes unless it closes with OK.
                        Form1_Elements form = new Form1_Elements(Form1_Elements.filterMode.select_conductorsOnly, null);
                        Autodesk.AutoCAD.ApplicationServices.Application.ShowModalDialog(form);
                        if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            try
                            {
                                // Only Name is replaced with the picked element, and SaveToDWG
                                // writes it to the drawing at once; ObjectType, Multiplier and the
                                // part lists keep their current values.
                                Name = form.selectedItemName;
                                SaveToDWG();
                            }
                            catch (Exception ex)
                            {
                                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog(ex.Message);
                            } 
                        }
                    }));
            }
        }

        /// <summary>
        /// Представление объекта в виде XML для сохранения в чертеже
        /// </summary>
        public override XElement ToXElement()
        {
            //Создание нового объекта
            XElement xDoc = new XElement("Conductor");

            //Название объекта
            xDoc.Add(new XElement("Name", Name));

            //Класс напряжения, ряд проводов, номер АСУ (OHLwire, OHLwire10)
            xDoc.Add(new XElement("ObjectType", ObjectType.ID));

            //Таблица технологической карты
            xDoc.Add(new XElement("Number", Number));
            
            //Требуемая длина проводника
            xDoc.Add(new XElement("Length_redef", Length_redef.ToString(new CultureInfo("en-US"))));

            //Принудительно использовать "Требуемую длину проводника"
            xDoc.Add(new XElement("UseRedefLength", UseRedefLength));

            //Добавочный процент длины проводника
            xDoc.Add(new XElement("AdditionalPercent", AdditionalPercent.ToString(new CultureInfo("en-US"))));

            //Множитель длины
            xDoc.Add(new XElement("Multiplier", Multiplier.ToString(new CultureInfo("en-US"))));

            //Добавочная длина 1 в метрах
            xDoc.Add(new XElement("AdditionalLength1", AdditionalLength1.ToString(new CultureInfo("en-US"))));

            //Добавочная длина 2 в метрах
            xDoc.Add(new XElement("AdditionalLength2", AdditionalLength2.ToString(new CultureInfo("en-US"))));

            //Начало
            xDoc.Add(new XElement("Start", Start));

            //Конец
            xDoc.Add(new XElement("End", End));

            // Parts and Parts_1m are written even when empty, so the ObjectId constructor finds
            // Parts_1m whenever Parts is present.
            XElement xParts = new XElement("Parts");
            xDoc.Add(xParts);
            // Each Part is stored as attributes with the names the ObjectId constructor reads
            // back; the sendInSpecification attribute carries UseInTheBOM.
            foreach (Part wirePart in Parts)
            {
                xParts.Add(new XElement("Part",
                               new XAttribute("name", wirePart.ID_element),
                               new XAttribute("quantity", wirePart.Quantity.ToString(new CultureInfo("en-US"))),
                               new XAttribute("sendInSpecification", wirePart.UseInTheBOM.ToString(new CultureInfo("en-US"))),
                               new XAttribute("comment", wirePart.Comment)));
            }

            XElement xParts_1m = new XElement("Parts_1m");
            xDoc.Add(xParts_1m);
            foreach (Part wirePart in Parts_1m)
            {
                xParts_1m.Add(new XElement("Part",
                               new XAttribute("name", wirePart.ID_element),
                               new XAttribute("quantity", wirePart.Quantity.ToString(new CultureInfo("en-US"))),
                               new XAttribute("sendInSpecification", wirePart.UseInTheBOM.ToString(new CultureInfo("en-US"))),
                               new XAttribute("comment", wirePart.Comment)));
            }

            //Возврат нового объекта
            return xDoc;
        }

        /// <summary>
        /// Сохранить объект в чертеже
        /// </summary>
        public override void SaveToDWG()
        {
            // A failure is shown in an alert and echoed with its stack trace to the command line,
            // then swallowed, so callers such as ChangeWire go on as if the save had completed.
            try
            {
                //Сохранение объекта в dwg файле
                DwgObject.SaveXMLtoCADEntity(ToXElement(), ObjId);
            }
            catch (Exception ex)
            {
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog(ex.Message);
                string newLine = System.Environment.NewLine;
                var editor = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
                editor.WriteMessage(newLine + "SmartLine Exception:" + newLine + ex.Message + newLine + "SmartLine Exception StackTrace:" + newLine + ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Сохранить объект в спецификации
        /// </summary>
        public XElement ToXSpecification()
        {
            // Produces one specification item for the conductor itself, whose count is the rounded
            // Length; its attached parts are not included here.
            return new XElement("Element",
                    new XAttribute("type", this.ObjectType),
                        new XElement("Specification",
                            new XAttribute("name", "FirstTable"),
                                new XElement("Item",
                                    new XAttribute("name", this.Name), //id_element OHLwire10
                                    new XAttribute("count", this.Length),
                                    new XAttribute("sendInSpecification", true),
                                    new XAttribute("comment", ""))));
        }

        /// <summary>
        /// Возвращает список комплектующих
        /// </summary>
        public override ObservableCollection<Part> GetBillOfMaterials()
        {
            // The conductor goes in first with its Length as quantity, so a part whose ID_element
            // equals Name is added onto that entry rather than listed twice.
            ObservableCollection<Part> tempParts = new ObservableCollection<Part>();
            //Добавление самового проводника
            tempParts.Add(new Part(Name, Length, true, string.Empty));

            //Добавление комплектующих на каждый объект, длина которой принимаетсяя количеством в спецификации
            foreach (Part part in Parts)
            {
                Part _part = null;
                // Parts left out of the BOM or with zero quantity are skipped, and the rest are
                // copied, so the merging below never changes the conductor's own Part objects.
                if (part.UseInTheBOM && part.Quantity != 0)
                {
                    _part = new Part(part.ID_element, part.Quantity, part.UseInTheBOM, part.Comment);
                    if (tempParts.Where(n => n.ID_element == _part.ID_element).Any())
                    {
                        tempParts.Where(n => n.ID_element == _part.ID_element).First().Quantity += _part.Quantity; ;
                    }
                    else
                    {
                        tempParts.Add(_part);
                    }
                }
            }

            //Добавление комплектующих на 1 метр длины
            foreach (Part part in Parts_1m)
            {
                Part _part = null;
                if (part.UseInTheBOM && part.Quantity != 0)
                {
                    // Per-metre quantities scale with the rounded Length. For example, 0.5 per
                    // metre on a 312 metre conductor gives 156, and a per-object part with the
                    // same ID and quantity 4 raises that entry to 160.
                    _part = new Part(part.ID_element, part.Quantity * Length, part.UseInTheBOM, part.Comment);
                    if (tempParts.Where(n => n.ID_element == _part.ID_element).Any())
                    {
                        tempParts.Where(n => n.ID_element == _part.ID_element).First().Quantity += _part.Quantity; ;
                    }
                    else
                    {
                        tempParts.Add(_part);
                    }
                }
            }
            return tempParts;
        }
    }
}
