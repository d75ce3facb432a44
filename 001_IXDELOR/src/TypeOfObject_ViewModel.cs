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
    /// <summary>
    /// One object type in the filter list. IsOn decides whether objects of this type get a column
    /// when the table is built.
    /// </summary>
    public class TypeOfObject_ViewModel: INotifyPropertyChanged
    {
        public string LocalizedName { get; set; }

        bool isOn;
        public bool IsOn { get { return isOn; } set { isOn = value; OnPropertyChanged("IsOn"); } }

        public TypeOfObject_ViewModel(string name, bool isOn)
        {
            LocalizedName = name;
            IsOn = isOn;
        }

        /// <summary>
        /// FilterTable runs nothing, so changing the filter has no effect until the table is
        /// rebuilt.
        /// </summary>
        RelayCommand filterTable;
        public RelayCommand FilterTable
        {
            get
            {
                return filterTable ??
                  (filterTable = new RelayCommand(obj =>
                  {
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
