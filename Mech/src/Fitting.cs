using System;

namespace Mech
{
    public class Fitting: ICloneable
    {
        public string Name { get; set; }
        /// <summary>
        /// Вертикальное смещение точки подвеса арматуры относительно точки подвеса провода
        /// </summary>
        public double Y { get; set; }
        /// <summary>
        /// Горизонтальное смещение точки подвеса арматуры относительно точки подвеса провода
        /// </summary>
        public double X { get; set; }
        /// <summary>
        /// Масса арматуры.
        /// </summary>
        public double Mass { get; set; }
        public Fitting(string name, double mass, double y, double x)
        {
            this.Name = name;
            this.Mass = mass;
            this.Y = y;
            this.X = x;
        }
        /// <summary>
        /// Default values for a newly created fitting, in the units of the properties above.
        /// </summary>
        public Fitting()
        {
             Name = "Name";
             Mass = 10;
             Y = 7;
             X = 0;
        }
        /// <summary>
        /// Shallow copy. All fields are strings or doubles, so the copy shares no mutable state.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

    }
}
