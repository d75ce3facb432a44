/*
 * Abstract base for drawing objects that are backed by a polyline in the DWG (referenced through
 * ObjId) and shown in a data-bound UI. GetPolylineLength reads the polyline in a transaction and
 * turns its length into a value using the unit and rounding preferences in DAL.preferences. The
 * length and flag properties raise change notifications, including for CalculationText, whenever
 * their inputs change. The Parts_1m list is edited through two cached commands, each of which
 * calls SaveToDWG after it changes the list.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.ComponentModel;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;   // Editor
using Autodesk.AutoCAD.Runtime;   // DisposableWrapper


namespace IXDELOR
{
    public abstract class CADPolyLine : DwgObject
    {
        private double length_dwg;
        private double length_redef;
        private bool useRedefLength;
        private System.Collections.ObjectModel.ObservableCollection<Part> parts_1m;

        public abstract double Length { get; }
        /// <summary>
        /// The exact-type test means only a plain Polyline is measured; any other entity yields 0.
        /// RoundingMode &gt;= 0 rounds to that many decimals, -1 rounds up to a whole unit, and -2
        /// uses the LUPREC precision; any other negative value returns 0.
        /// </summary>
        protected double GetPolylineLength()
        {

            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            using (Transaction tr = ed.Document.Database.TransactionManager.StartTransaction())
            {

                DBObject ent = tr.GetObject(ObjId, OpenMode.ForRead) as Entity;

                if (ent.GetType() == typeof(Polyline))
                {
                    Polyline pl = ent as Polyline;
                    if (pl == null) { return 0; }
                    double uscoef;
                    // Apply model scale factor to the distance value if needed
                    if (DAL.preferences.UseDWGUnits)
                    {
                        // For example, a drawing in millimetres has a factor of 0.001, so
                        // 12345.678 units becomes 12.345678 m. With RoundingMode 2 that is 12.35,
                        // and with -1 it is 13.
                        uscoef = UnitsConverter.GetConversionFactor(ed.Document.Database.Insunits, UnitsValue.Meters); //...or set scale to 1 if you need just raw DWG-file values.
                    }
                    else
                    {
                        uscoef = 1.0;
                    }
                    if (DAL.preferences.RoundingMode >= 0)
                    {
                        return Math.Round(pl.Length * uscoef, DAL.preferences.RoundingMode);
                    }
                    if (DAL.preferences.RoundingMode == -1)
                    {
                        return Math.Ceiling(pl.Length * uscoef);
                    }
                    if (DAL.preferences.RoundingMode == -2)
                    {
                        // GetSystemVariable returns an object, so LUPREC, the drawing's
                        // linear-unit display precision, is converted to an int before it is used
                        // as the decimal count.
                        int precision = Convert.ToInt32(Application.GetSystemVariable("LUPREC"));
                        return Math.Round(pl.Length * uscoef, precision);
                    }
                    return 0;
                }
            }
            return 0;
        }
        public double Length_dwg
        {
            get { return length_dwg; }
            set
            {
                length_dwg = value;
                OnPropertyChanged("Length_dwg");
            }
        }

        public double Length_redef
        {
            get
            { return length_redef; }
            set
            {
                length_redef = value;
                OnPropertyChanged("Length_redef");
                // CalculationText is notified along with the value, so anything bound to it
                // refreshes when the redefined length changes.
                OnPropertyChanged("CalculationText");
            }
        }
        public bool UseRedefLength
        {
            get
            { return useRedefLength; }
            set
            {
                useRedefLength = value;
                OnPropertyChanged("UseRedefLength");
                // Both the flag and its inverse are notified, keeping bindings to either one in
                // step.
                OnPropertyChanged("NotUseRedefLength");
                OnPropertyChanged("CalculationText");
            }
        }
        public bool NotUseRedefLength
        {
            get { return !useRedefLength; }
            // Stores the negation in the same field and raises the same three notifications as the
            // UseRedefLength setter.
            set { useRedefLength = !value; OnPropertyChanged("UseRedefLength"); OnPropertyChanged("NotUseRedefLength"); OnPropertyChanged("CalculationText"); }
        }
        public Autodesk.AutoCAD.Geometry.Point3d GetClosestPointTo(Autodesk.AutoCAD.Geometry.Point3d pickedPoint)
        {
            // Запускает транзакцию
            using (Transaction tr = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
            {
                // получаем объект полилинии для чтения
                Polyline pl = tr.GetObject(ObjId, OpenMode.ForRead, false, true) as Polyline;
                if (pl != null)
                {
                    // With extend set to false, the result stays on the polyline between its ends.
                    return pl.GetClosestPointTo(pickedPoint, false);
                }
            }
            // If the object does not open as a Polyline, the origin is returned.
            return new Autodesk.AutoCAD.Geometry.Point3d(0, 0, 0);
        }
        public System.Collections.ObjectModel.ObservableCollection<Part> Parts_1m
        {
            get { return parts_1m; }
            set { parts_1m = value; OnPropertyChanged("Parts_1m"); }
        }
        Part selectedPart_1m;
        public Part SelectedPart_1m
        {
            get { return selectedPart_1m; }
            set { selectedPart_1m = value; OnPropertyChanged("SelectedPart_1m"); }
        }
        CollectionViewSource groupedParts_1m;
        public CollectionViewSource GroupedParts_1m
        {
            get { return groupedParts_1m; }
            set { groupedParts_1m = value; OnPropertyChanged("GroupedParts_1m"); }
        }
        RelayCommand deletePart_1m;
        RelayCommand addPart_1m;

        public RelayCommand DeletePart_1m
        {
            get
            {
                // The command is built on first access and then reused. With nothing selected it
                // does nothing; otherwise it removes the selected part and saves.
                return deletePart_1m ??
                       (deletePart_1m = new RelayCommand(obj =>
                       {
                           if (SelectedPart_1m != null)
                           {
                               Parts_1m.Remove(SelectedPart_1m);
                               SaveToDWG();
                           }
                       }));
            }
        }
        public RelayCommand AddPart_1m
        {
            get
            {
                return addPart_1m ??
                       (addPart_1m = new RelayCommand(obj =>
                       {

                           // The dialog opens in select_check mode with the current list; only an
                           // OK result adds a part.
                           Form1_Elements dlg = new Form1_Elements(Form1_Elements.filterMode.select_check, parts_1m);
                           Application.ShowModalDialog(dlg);
                           if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                           {
                               Part part = new Part(dlg.selectedItemName, 1.0,true,"");
                               // Subscribing to the new part's PropertyChanged lets later edits to
                               // it reach item_PropertyChanged.
                               part.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                               Parts_1m.Add(part);
                               SaveToDWG();
                           }
                       }));
            }
        }
    }
}
