/*
 * View model for one conductor drawn as a circle on a canvas, which can also be turned into a
 * mechanical calculation object. Every property setter raises PropertyChanged. Setting X or Y also
 * recomputes the circle's pixel position from the static offsets and scale, and setting Voltage
 * picks the circle colour. ToConductor and ToBranch look up the rows keyed by Name in the
 * "conductors" and "elements" tables of DAL.myDataSet. They combine the stored cable data with
 * this instance's Tн, Y, X or Span, so those tables must be loaded before either is called.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace IXDELOR
{   
    /// <summary>
    /// Провод/Ветвь
    /// </summary>
    /// <remarks>
    /// Перед использованием - убедиться, что в Базе есть данные о проводах.
    /// </remarks>
    [Serializable]
    public class VM_Conductor :INotifyPropertyChanged,ICloneable
    {
        #region Public Properties

        string name;
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }
        double tn;

        /// <summary>
        /// Начальное натяжение провода (даН)
        /// </summary>
        public double Tн
        {
            get { return tn; }
            set { tn = value; OnPropertyChanged("Tн"); }

        }

        #region Координаты на холсте
        /// <summary>
        /// Превышение конца провода над условным нулём
        /// </summary>
        double y;
        /// <summary>
        /// Превышение конца провода над условным нулём
        /// </summary>
        public double Y
        {
            get { return y; }
            // Canvas y grows downward, so a higher Y gives a smaller pixel value, and half the
            // diameter is subtracted to place the circle's top-left corner. For example, Y=7 gives
            // 300-7*20-3=157.
            set { y = value; OnPropertyChanged("Y");Pixel_y = offset_y-y*scale-Diameter/2; }
        }
        double x;
        /// <summary>
        /// Стрела провеса.
        /// </summary>
        /// <remarks>
        /// Для верхнего провода опоры.
        /// </remarks>
        public double X
        {
            get { return x; }
            // The pixel value is the circle's left edge: X=0.1 gives 0.1*20+80-3=79.
            set { x = value; OnPropertyChanged("X"); Pixel_x = x*scale+offset_x-Diameter/2; }
        }

        /// <summary>
        /// These values are static and shared by all instances, and pixel positions are computed
        /// only inside the X and Y setters. A change here moves a circle only after its X or Y is
        /// assigned again.
        /// </summary>
        static double offset_x = 80;
        static double offset_y = 300;
        /// <summary>
        /// сколько в длине холста пикселей
        /// </summary>
        static double scale = 20;
        /// <summary>
        /// Диаметр кружка
        /// </summary>
        public double Diameter { get { return 6; } }
        double pixel_x;
        /// <summary>
        /// Координата Х на холсте
        /// </summary>
        public double Pixel_x
        {
            get { return pixel_x; }
            set { pixel_x = value; OnPropertyChanged("Pixel_x"); }
        }
        double pixel_y;
        /// <summary>
        /// Координата У на холсте
        /// </summary>
        public double Pixel_y
        {
            get { return pixel_y; }
            set { pixel_y = value; OnPropertyChanged("Pixel_y"); }
        }
        #endregion

        Mech.Conductor.voltage voltage;
        /// <summary>
        /// Напряжение провода
        /// </summary>
        public Mech.Conductor.voltage Voltage
        {
            get { return voltage; }
            set
            {
                voltage = value;
                OnPropertyChanged("Voltage");
                // Only LV is drawn dark blue; every other voltage value is drawn red.
                if (voltage == Mech.Conductor.voltage.LV)
                {
                    ColorCircle = System.Windows.Media.Colors.DarkBlue;
                }
                else
                {
                    ColorCircle = System.Windows.Media.Colors.Red;
                }
            }
        }

        /// <summary>
        /// Цвет для рисования
        /// </summary>
        System.Windows.Media.Color colorCircle;
        /// <summary>
        /// Цвет для рисования
        /// </summary>
        public System.Windows.Media.Color ColorCircle
        {
            get { return colorCircle; }
            set { colorCircle = value; OnPropertyChanged("ColorCircle"); }
        }

        int feederNumber;
        /// <summary>
        /// Номер фидера
        /// </summary>
        public int FeederNumber
        {
            get { return feederNumber; }
            set { feederNumber = value; OnPropertyChanged("FeederNumber"); }
        }

        /// <summary>
        /// Название фидера
        /// </summary>
        public string FeederName
        {
            // The name is built from the number on each read, for example 3 gives "Фидер 3".
            get { return @"Фидер " + feederNumber; }
        }

        double span;
        /// <summary>
        /// Длина пролёта в метрах
        /// </summary>
        public double Span
        {
            get { return span; }
            set { span = value; OnPropertyChanged("Span"); }
        }

        #endregion

        #region Конструкторы

        /// <summary>
        /// name, tn and feederNumber are written to their fields without notification. Y, X and
        /// Voltage go through their setters so that Pixel_x, Pixel_y and ColorCircle are filled in.
        /// With these values, Y=7 and X=0.1 put the circle at pixel (79, 157).
        /// </summary>
        public  VM_Conductor (string _name, Mech.Conductor.voltage _voltage, int _feederNumber)
        {
            name=_name;
            tn=7000;
            Y=9-2;
            X=0.1;
            Voltage=_voltage;
            feederNumber = _feederNumber;
            span = 0;
        }

        /// <summary>
        /// No setters run here, so X, Y, Pixel_x and Pixel_y stay 0 and ColorCircle keeps the
        /// default Color.
        /// </summary>
        public  VM_Conductor ()
        {
            name = "000";
        }

        /// <summary>
        /// Y=6 and X=0 place the circle at pixel (77, 177), and LV makes it dark blue.
        /// </summary>
        public VM_Conductor(string _name, double _span)
        {
            name = _name;
            tn = 800;
            Y = 9 - 3;
            X = 0;
            Voltage = Mech.Conductor.voltage.LV;
            feederNumber = 0;
            span = _span;
        }

        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        internal void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(prop)); }
        }
        #endregion

        #region ICloneable
        /// <summary>
        /// MemberwiseClone makes a shallow copy, which includes the PropertyChanged delegate field.
        /// The clone therefore starts with the same subscribers as the source.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion

        #region Методы

        public Mech.Conductor ToConductor()
        {
            // Rows.Find searches by the table's primary key using the conductor's Name.
            DataRow conductorRow = DAL.myDataSet.Tables["conductors"].Rows.Find(Name);
            // A conductor that is missing from the table, or has no Tmax, yields null, and callers
            // must handle that.
            if (conductorRow == null||conductorRow.Field<double?>("Tmax")==null) { return null;}
            DataRow elementRow =DAL.myDataSet.Tables["elements"].Rows.Find(Name);
            double weight = elementRow.Field<double>("weight");
            Mech.Conductor.voltage _voltage;
            string id_type = conductorRow.Field<string>("id_type");
            // The voltage comes from the stored type id, not from this instance's Voltage
            // property. Only these two ids map to MV, and every other id maps to LV.
            if (id_type == "OHLwire10" || id_type == "ucabel10")
            {
                _voltage = Mech.Conductor.voltage.MV;
            }
            else
            {
                _voltage = Mech.Conductor.voltage.LV;
            }
            double tVib;
            // When no vibration-specific tension is stored, the annual maximum tension is used in
            // its place.
            if (conductorRow.Field<double?>("Tmax_annual_vib") != null)
            {
                tVib = conductorRow.Field<double>("Tmax_annual_vib");
            }
            else
            {
                tVib = conductorRow.Field<double>("Tmax_annual");
            }
            // Material constants come from the database row. Tн, Y and X come from this instance,
            // and the voltage comes from the type id above.
            return new Mech.Conductor(conductorRow.Field<string>("id_element"), conductorRow.Field<double>("diameter"), weight, conductorRow.Field<double>("cross_section"), conductorRow.Field<double>("elastic_module"), conductorRow.Field<double>("alpha"), conductorRow.Field<double>("Tmax"), conductorRow.Field<double>("Tmax_annual"), tVib, Tн, Y, _voltage, conductorRow.Field<double>("clearance_pop"), conductorRow.Field<double>("clearance_unpop"), X);
        }

        public Mech.Branch ToBranch()
        {
            DataRow conductorRow = DAL.myDataSet.Tables["conductors"].Rows.Find(Name);
            if (conductorRow == null || conductorRow.Field<double?>("Tmax") == null) { return null; }
            DataRow elementRow = DAL.myDataSet.Tables["elements"].Rows.Find(Name);
            double weight = elementRow.Field<double>("weight");

            double tVib;
            if (conductorRow.Field<double?>("Tmax_annual_vib") != null)
            {
                tVib = conductorRow.Field<double>("Tmax_annual_vib");
            }
            else
            {
                tVib = conductorRow.Field<double>("Tmax_annual");
            }
            // This uses the same lookup and tension fallback as ToConductor. Here Span is passed
            // in place of voltage, clearances and X.
            return new Mech.Branch(conductorRow.Field<string>("id_element"), conductorRow.Field<double>("diameter"), weight, conductorRow.Field<double>("cross_section"), conductorRow.Field<double>("elastic_module"), conductorRow.Field<double>("alpha"), conductorRow.Field<double>("Tmax"), conductorRow.Field<double>("Tmax_annual"), tVib, Tн, Y, Span);
        }

        #endregion
    }
}
