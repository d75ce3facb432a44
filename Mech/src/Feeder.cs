/*
 * Groups a list of Conductor objects under a feeder number. The voltage class is read from the
 * first conductor, so the list must be non-empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace Mech
{
    public class Feeder
    {
        public List<Conductor> Conductors { get; set; }
        public string Number { get; set; }
        public Mech.Conductor.voltage Voltage
        {
            get
            {
                return Conductors.First().Voltage;
            }
        }
        public Feeder(List<Conductor> conductors, string number)
        {
            Conductors = conductors;
            Number = number;
        }
    }
}
