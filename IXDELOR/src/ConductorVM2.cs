using System.ComponentModel;

namespace IXDELOR
{
    public class ConductorVM2 : INotifyPropertyChanged
    {
        /// <summary>
        /// Obtains the name of the selected conductor
        /// </summary>
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Obtains the Tmax of the selected conductor
        /// </summary>
        private double _tmax;
        public double Tmax
        {
            get { return _tmax; }
            set
            {
                _tmax = value;
                this.OnPropertyChanged("Tmax");
            }
        }


        private double _diameter;
        public double Diameter
        {
            get { return _diameter; }
            set
            {
                _diameter = value;
                this.OnPropertyChanged("Diameter");
            }
        }

        private Mech.Conductor.voltage _voltage;
        public Mech.Conductor.voltage Voltage
        {
            get { return _voltage; }
            set
            {
                _voltage = value;
                this.OnPropertyChanged("Voltage");
            }
        }


        /// <summary>
        /// Constructor to set the conductor characteristics
        /// </summary>
        /// <param name="name">string</param>
        /// <param name="tmax">double</param>
        public ConductorVM2(string name, double tmax, double diameter, string idType)
        {
            // Fields are set directly, so no change notifications are raised during construction.
            this._name = name;
            this._tmax = tmax;
            this._diameter = diameter;
            // Only the two listed 10 kV type IDs map to MV. Every other type, including unknown
            // or null types, is treated as LV.
            if (idType == "OHLwire10" || idType == "ucabel10")
            {
                this._voltage = Mech.Conductor.voltage.MV;
            }
            else
            {
                this._voltage = Mech.Conductor.voltage.LV;
            }

        }


        public event PropertyChangedEventHandler PropertyChanged;

        internal void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(
                    this, new PropertyChangedEventArgs(prop));
        }
    }
}
