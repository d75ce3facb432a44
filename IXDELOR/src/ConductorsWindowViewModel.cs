/*
 * Supplies the conductor picker window with a list of conductor view models and a command that
 * confirms the choice. The constructor keeps only rows of the conductors table whose eight
 * mechanical columns are all filled; in branch mode it also keeps only rows typed OHLwire. Each
 * kept row becomes a ConductorVM2 with its diameter multiplied by 1000. SelectConductor sets
 * DialogResultIsOK and calls CloseAction, which ConductorsWindow fills with its own Close when
 * none was given. The flag and SelectedConductor are therefore what remains to be read once the
 * window has closed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;


namespace IXDELOR
{
    public class ConductorsWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The selected ConductorVM inside the ComboBox list
        /// </summary>
        private ConductorVM2 _selectedConductor;
        /// <summary>
        /// Bound to the current list choice; it stays null until the user picks one, and
        /// SelectConductor treats null as no selection.
        /// </summary>
        public ConductorVM2 SelectedConductor
        {
            get { return _selectedConductor; }
            set
            {
                _selectedConductor = value;
                this.OnPropertyChanged("SelectedConductor");
            }
        }
     
        /// <summary>
        /// Collection of conductorVMs to fill the ListComboBox
        /// </summary>
        private ObservableCollection<ConductorVM2> _wires = new ObservableCollection<ConductorVM2>();
        /// <summary>
        /// Replacing the whole collection raises Wires, while the constructor fills the initial
        /// collection directly, before any window has been given this view model.
        /// </summary>
        public ObservableCollection<ConductorVM2> Wires
        {
            get { return _wires; }
            set
            {
                this._wires = value;
                this.OnPropertyChanged("Wires");
            }
        }
        
        /// <summary>
        /// Command to trigger the conductors selection
        /// </summary>
        private RelayCommand selectConductor;
        public RelayCommand SelectConductor
        {
            get
            {
                return selectConductor ??
                    (selectConductor = new RelayCommand(obj =>
                    {
                        // Without a selection the window stays open and a message box is shown;
                        // with one, the flag is set before CloseAction so it is already true when
                        // the window closes.
                        if (_selectedConductor != null)
                        {
                            DialogResultIsOK = true;
                            CloseAction();
                        }
                        else
                            System.Windows.MessageBox.Show("Проводник не выбран");
                    }));
            }
        }
        public bool DialogResultIsOK { get; set; }


        public event PropertyChangedEventHandler PropertyChanged;

        internal void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(
                    this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// Method to close the child window can be invoked through a relaycommand
        /// by the viewmodel 
        /// </summary>
        public Action CloseAction { get; set; }

        //constructor (boolean isBranch) sets the wires for the branch or tension hitch
        public ConductorsWindowViewModel(bool isBranch)
        {
            // Branch mode adds the id_type filter, and since ConductorVM2 maps only OHLwire10 and
            // ucabel10 to MV, every conductor listed in this mode gets LV. In both modes a stored
            // diameter of 0.0113 becomes 11.3.
            if(isBranch)
            {
                //Query to fill the wires collection
                var q = from el in DAL.myDataSet.Tables["conductors"].AsEnumerable()
                        where el.Field<double?>("diameter") != null
                            && el.Field<double?>("Tmax") != null
                            && el.Field<double?>("cross_section") != null
                            && el.Field<double?>("elastic_module") != null
                            && el.Field<double?>("alpha") != null
                            && el.Field<double?>("Tmax_annual") != null
                            && el.Field<double?>("clearance_pop") != null
                            && el.Field<double?>("clearance_unpop") != null
                            && el.Field<string>("id_type") == "OHLwire" //проводники
                        select new ConductorVM2(el.Field<string>("id_element"), el.Field<double>("Tmax"), el.Field<double>("diameter") * 1000, el.Field<string>("id_type"));

                foreach (var item in q)
                {
                    _wires.Add(item);
                }

            }
            else
            {
                //Query to fill the wires collection
                var q = from el in DAL.myDataSet.Tables["conductors"].AsEnumerable()
                        where el.Field<double?>("diameter") != null
                            && el.Field<double?>("Tmax") != null
                            && el.Field<double?>("cross_section") != null
                            && el.Field<double?>("elastic_module") != null
                            && el.Field<double?>("alpha") != null
                            && el.Field<double?>("Tmax_annual") != null
                            && el.Field<double?>("clearance_pop") != null
                            && el.Field<double?>("clearance_unpop") != null
                        select new ConductorVM2(el.Field<string>("id_element"), el.Field<double>("Tmax"), el.Field<double>("diameter") * 1000, el.Field<string>("id_type"));

                foreach (var item in q)
                {
                    _wires.Add(item);
                }
            }
        }
    }
}
