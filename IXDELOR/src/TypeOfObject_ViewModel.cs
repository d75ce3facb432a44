/*
 * Holds one block type as a named on/off switch for the group editor's filter, with a command that
 * rebuilds the editor's table from those switches.
 */
using System.ComponentModel;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

using System.Windows;
using System.Windows.Controls;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.LayerManager;
using System.Windows.Forms;


namespace IXDELOR
{
    public class TypeOfObject_ViewModel: INotifyPropertyChanged
    {
        public string LocalizedName { get; set; }

        bool isOn;
        /// <summary>
        /// Only stores the flag and raises the notification. The table changes when FilterTable
        /// runs, because CreateTableOfdwgobjects reads IsOn from the editor's Types.
        /// </summary>
        public bool IsOn { get { return isOn; } set { isOn = value; OnPropertyChanged("IsOn"); } }

        public TypeOfObject_ViewModel(string name, bool isOn)
        {
            LocalizedName = name;
            IsOn = isOn;
        }

        /// <summary>
        /// FilterTable rebuilds the table of the group editor passed as the parameter, so a type
        /// switched off loses its columns.
        /// </summary>
        RelayCommand filterTable;
        public RelayCommand FilterTable
        {
            get
            {
                return filterTable ??
                  (filterTable = new RelayCommand(obj =>
                  {
                      // The parameter must be a GroupEditor_ViewModel. The new table is built from
                      // the blocks, so unsaved edits in the old table are dropped.
                      var editor = (GroupEditor_ViewModel)obj;
                      editor.DataTbl = editor.CreateTableOfdwgobjects();
                  }));
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        internal void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            };
        }

        #endregion
    }
}
