/*
 * Models a conductor with its own span length and runs the inherited Calculate over that single
 * span. The constructor copies the given physical properties and fixes the voltage, clearances and
 * offset, so callers cannot set them.
 */
using System;
using System.Collections.Generic;

namespace Mech
{
    public class Branch : Conductor
    {
        /// <summary>
        /// Длина проводящей жилы спуска, м.
        /// </summary>
        public double Span { get; set; }

        public Branch(string name, double diameter, double mass, double cross_section, double elastic_module, double alpha, double tmax, double tmax_annual, double tmax_annual_vib, double ceilingTension, double height, double span)
        {
            Name = name;
            Diam = diameter;
            Mass = mass;
            S = cross_section;
            E = elastic_module;
            α = alpha;
            Tmax = tmax;
            T_max_сг = tmax_annual;
            T_max_сг_вибр = tmax_annual_vib;
            Tн = ceilingTension;
            H = height;
            // Set regardless of arguments: every Branch is low-voltage, with clearances 3.5 and 0
            // and no horizontal offset.
            Voltage = voltage.LV;
            Clearance_pop = 3.5;
            Clearance_unpop = 0;
            Offset_X = 0;
            Span = span;
        }

        public Result GetTensions(LineEnvironment env, OutPDF pdf, bool writeToPDF)
        {
            // Span is passed for both of the first two span arguments, with 1, 1 and a new empty
            // list each call.
            return Calculate(Span, Span, env, 1, 1, new List<double>(), pdf, writeToPDF);
        }
    }
}
