/*
 * Drives a WPF properties palette inside AutoCAD that shows the data of the single object in the
 * active drawing's pickfirst selection. On load it attaches a selection-changed handler to every
 * open document, and through DocumentCreated to each new one. DocumentActivated re-reads the
 * selection of the drawing that came to front. The handler counts the implied selection and, only
 * for exactly one object, dispatches on its general type to ShowBlockObject, ShowConductorObject
 * or ShowTrenchObject. The grid's four columns act as panes: each Show method widens its own
 * column to star and collapses the others, while NoCustomEntityMode shows only the first.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

namespace IXDELOR
{
    /// <summary>
    /// Interaction logic for Palette_properties.xaml
    /// </summary>
    public partial class Palette_properties
    {
        /// <summary>
        /// This is the only character the digits-and-delimiter input filter accepts as a decimal
        /// point. It is fixed and does not follow DAL.preferences.Culture.
        /// </summary>
        string decimalSeparator = ".";
        public Palette_properties()
        {
            //Set the form-culture based on preferences
            var oldCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // The UI culture is switched only around InitializeComponent so the localized XAML
            // resources load in the preferred culture. The thread's previous culture is then
            // restored so later code on this thread keeps its own culture.
            Thread.CurrentThread.CurrentUICulture = DAL.preferences.Culture;
            InitializeComponent();
            if (oldCulture != null)
            {
                //Restore the culture back to the OS-Culture after we initialized the Form
                System.Threading.Thread.CurrentThread.CurrentUICulture = oldCulture;
            }
            
        }

        private void Palette_properties_Loaded(object sender, RoutedEventArgs e)
        {

            // Start with the empty pane and a count of 0 until a selection event arrives.
            NoCustomEntityMode();
            lbl_Status.Text = String.Format(Properties.Res_Strings.mess_TooManyObjectsSelected, "0");

            //Subscribe to the ImpliedSelectionChanged event for all open docs and 
            //future docs so we can update the palette data
            foreach (Document doc in
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager)
            {
                // Removing and then adding the handler (see SubscribeToImpliedSelectionChanged)
                // keeps one subscription per document, even though Loaded can run many times.
                SubscribeToImpliedSelectionChanged(doc);
            }
            // Loaded fires again when the palette is shown or docked again: each handler is removed
            // before it is attached, so it runs once per event.
            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentActivated -= DocumentManager_DocumentActivated;
            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentActivated += DocumentManager_DocumentActivated;
            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentCreated -= DocumentManager_DocumentCreated;
            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentCreated += DocumentManager_DocumentCreated;
        }
        #region events
        private void DocumentManager_DocumentCreated(object senderObj,
           DocumentCollectionEventArgs e)
        {
            SubscribeToImpliedSelectionChanged(e.Document);
        }

        private void DocumentManager_DocumentActivated(object senderObj,
            DocumentCollectionEventArgs e)
        {
            // The pane is reset first. If the newly active drawing already has a pickfirst
            // selection, the selection handler is run directly. That handler reads
            // MdiActiveDocument rather than its arguments, so null sender and args are enough.
            NoCustomEntityMode();
            if (e.Document == null) return;
            if (e.Document.Editor.SelectImplied().Status == PromptStatus.OK)
            {
                acDoc_ImpliedSelectionChanged(null, null);
            }
        }
        public void SubscribeToImpliedSelectionChanged(Document doc)
        {
            // The -= before += makes repeated calls for the same document harmless, so both Loaded
            // and DocumentCreated can call this.
            doc.ImpliedSelectionChanged -= acDoc_ImpliedSelectionChanged;
            doc.ImpliedSelectionChanged +=
              new EventHandler(acDoc_ImpliedSelectionChanged);
        }
        private void acDoc_ImpliedSelectionChanged(object sender, EventArgs e)
        {
            // This always reads the active document's editor, not the sender, so an event raised
            // by any document shows the active drawing's selection.
            Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            PromptSelectionResult psr = ed.SelectImplied();
            // A non-OK status, such as when there is no pickfirst set, is shown as zero selected
            // objects.
            if (psr.Status != PromptStatus.OK)
            {
                NoCustomEntityMode();
                lbl_Status.Text = String.Format(Properties.Res_Strings.mess_TooManyObjectsSelected, "0");
                return;
            }
            SelectionSet selectionSet = psr.Value;
            // Get count
            int numEnts = selectionSet.Count;

            // Zero objects and several objects both land here, and the status text carries the
            // count. For example, 3 selected objects produce the message filled with "3".
            if (numEnts !=1) 
            {
                lbl_Status.Text = String.Format(Properties.Res_Strings.mess_TooManyObjectsSelected, selectionSet.Count.ToString()); ;
                NoCustomEntityMode(); ;
                return;
            }
            Autodesk.AutoCAD.DatabaseServices.ObjectId id = selectionSet.GetObjectIds()[0];
            // DwgObject does the classification. Any type other than the three handled ones
            // reports that the object has no additional data, both on the status line and on the
            // command line.
            switch (DwgObject.GetObjectTypeFromCADEntity(id))
            {
                case DwgObject.GeneralObjectType.BlockObject:
                    ShowBlockObject(id);
                    break;
                case DwgObject.GeneralObjectType.Conductor:
                    ShowConductorObject(id);
                    break;
                case DwgObject.GeneralObjectType.Trench:
                    ShowTrenchObject(id);
                    break;
                default:
                    string str = Properties.Res_Strings.mess_ThisObjectHasNoAddData;
                    lbl_Status.Text = str;

                    ed.WriteMessage(String.Format("{0}SmartLine: {1}", Environment.NewLine, str)); ;
                    NoCustomEntityMode();
                    return;
            }
        }
        #endregion
        
        public void NoCustomEntityMode()
        { 
            // A star width on column 0, with the other three at zero, leaves only the placeholder
            // pane visible. The Show methods use the same four assignments with the star moved to
            // their own column.
            ColumnDefinition_0.Width = new GridLength(1, GridUnitType.Star);
            ColumnDefinition_1.Width = new GridLength(0);
            ColumnDefinition_2.Width = new GridLength(0);
            ColumnDefinition_3.Width = new GridLength(0);
        }


        #region Methods
        private void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls the outer scroll viewer by a third of the wheel delta using integer
            // division, so a notch of 120 moves 40 units. Subtracting makes a forward roll, which
            // has a positive delta, scroll up.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - (e.Delta / 3));
        }
        private void TxtBox_PrevTxtInput_DigitsOnly(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled rejects the input, so only text whose first character is a digit
            // gets through.
            e.Handled = !Char.IsDigit(e.Text, 0);
        }
        private void TxtBox_PrevTxtInput_DigitsAndDelimeter(object sender, TextCompositionEventArgs e)
        {
            TextBox tb = e.OriginalSource as TextBox;
            // Accepts a digit, or the decimal separator only when the box does not yet contain
            // one. So "12.5" can be typed, but a second "." is rejected.
            e.Handled = !(Char.IsDigit(e.Text, 0) || ((e.Text == decimalSeparator) && !(tb.Text.Contains(decimalSeparator))));
        }
        private void TxtChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = e.OriginalSource as TextBox;
            // Clearing a box puts back "0" with the caret after it, so the box is never left
            // blank.
            if (string.IsNullOrWhiteSpace(tb.Text))
            {
                tb.Text = "0";
                tb.CaretIndex = 1;
            }
        }

        public void ShowBlockObject(Autodesk.AutoCAD.DatabaseServices.ObjectId id)
        {
            ColumnDefinition_0.Width = new GridLength(0);
            ColumnDefinition_1.Width = new GridLength(1, GridUnitType.Star);
            ColumnDefinition_2.Width = new GridLength(0);
            ColumnDefinition_3.Width = new GridLength(0);
            // The send button is hidden in local mode and shown otherwise.
            if (DAL.localMode)
            {
               btn_SendToIXDELOR10.Visibility = Visibility.Collapsed;
            }
            else
            {
                btn_SendToIXDELOR10.Visibility = Visibility.Visible;
            }
            //// Check if the selected block is the same that was before and return if so
            try
            {
                BlockObject bo;
                if (Panel_prop_BlockObj.DataContext != null)
                {
                    BlockObject source = Panel_prop_BlockObj.DataContext as BlockObject;
                    BlockObject check = new BlockObject(id);
                    // A fresh BlockObject is built from the drawing and compared with the bound
                    // one by ObjId and by the text of their XML. When both match, the current
                    // DataContext is kept, so an unchanged reselection does not rebind the pane.
                    if (source != null && source.ObjId == check.ObjId && source.ToXElement().ToString() == check.ToXElement().ToString()) return;
                }
                bo = new BlockObject(id);
                Panel_prop_BlockObj.DataContext = bo;
            }
            catch (System.Exception ex)
            {
                // Any failure while reading the object is shown in a message box, and the pane
                // keeps its previous DataContext.
                MessageBox.Show(ex.Message);
            }

        }
        private void btn_SendToIXDELOR10_Click(object sender, RoutedEventArgs e)
        {
            BlockObject bo = Panel_prop_BlockObj.DataContext as BlockObject;
            // Nothing is posted when no block is bound or the block has no parts. Otherwise the
            // block's XML is posted and the string returned by DAL.Post is shown.
            if (bo == null || bo.Parts.Count == 0)
            {
                MessageBox.Show(Properties.Res_Strings.nothingToSend);
                return;
            }
            MessageBox.Show(DAL.Post(bo.ToXElement().ToString()));
        }
        public void ShowConductorObject(Autodesk.AutoCAD.DatabaseServices.ObjectId id)
        {
            ColumnDefinition_0.Width = new GridLength(0);
            ColumnDefinition_1.Width = new GridLength(0);
            ColumnDefinition_2.Width = new GridLength(1, GridUnitType.Star);
            ColumnDefinition_3.Width = new GridLength(0);

            //// Check if the selected obj is the same that was before and return if so
            try
            {
                Conductor c;
                if (Panel_prop_Cond.DataContext != null)
                {
                    Conductor source = Panel_prop_Cond.DataContext as Conductor;
                    Conductor check = new Conductor(id);
                    // This is the same reuse check as for blocks, but it compares ObjId with the
                    // selected id and checks only the drawing length. A change in another property
                    // alone therefore keeps the bound Conductor.
                    if (source != null && source.ObjId == id && source.Length_dwg == check.Length_dwg) return;
                }
                c = new Conductor(id);
                Panel_prop_Cond.DataContext = c;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }         
        }
        public void ShowTrenchObject(Autodesk.AutoCAD.DatabaseServices.ObjectId id)
        {
            ColumnDefinition_0.Width = new GridLength(0);
            ColumnDefinition_1.Width = new GridLength(0);
            ColumnDefinition_2.Width = new GridLength(0);
            ColumnDefinition_3.Width = new GridLength(1, GridUnitType.Star);
            try
            {
                Trench t;
                if (Panel_prop_Trench.DataContext != null)
                {
                    Trench source = Panel_prop_Trench.DataContext as Trench;
                    Trench check = new Trench(id);
                    // Trench uses the same id-and-length reuse check as conductors.
                    if (source != null && source.ObjId == id && source.Length_dwg == check.Length_dwg) return;
                }
                t = new Trench(id);
                Panel_prop_Trench.DataContext = t;
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }
        #endregion
    }
}
