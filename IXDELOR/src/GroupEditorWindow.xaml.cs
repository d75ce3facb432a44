using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using IXDELOR.Properties;

namespace IXDELOR
{
    public partial class GroupEditorWindow : Window
    {
        GroupEditor_ViewModel vm;

        public GroupEditorWindow(List<BlockObject> blockObjects)
        {
            InitializeComponent();
            vm = new GroupEditor_ViewModel(blockObjects);
            DataContext = vm;
        }

        /// <summary>
        /// Headers come from the column captions. "heading" is the row key and is not shown; only the
        /// object columns ("pref"+ObjId, row 0 being the numbers) are edited by hand.
        /// </summary>
        private void dataGrid1_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            e.Cancel = e.PropertyName == "heading";
            e.Column.Header = vm.DataTbl.Columns[e.PropertyName].Caption;
            e.Column.IsReadOnly = !e.PropertyName.StartsWith("pref");
        }

        /// <summary>
        /// The table's insertion point is picked in the drawing, which this modal window would block,
        /// so the window steps aside for the prompt.
        /// </summary>
        private void ExportToDWG_Click(object sender, RoutedEventArgs e)
        {
            using (Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.StartUserInteraction(this))
            {
                vm.ExportToDWG.Execute(null);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (vm.DataTbl.GetChanges() != null
                && MessageBox.Show(Res_Strings.mess_discardUnsavedChanges, Res_Strings.Warning, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                e.Cancel = true;
        }
    }
}
