/*
 * Tests how ConductorsWindowViewModel builds its wire list from the conductors table in
 * DAL.myDataSet, which Catalogue replaces with a table holding only the rows a test gives.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace IXDELOR.Tests
{
    [Collection("DAL.myDataSet")]
    public class ConductorsWindowViewModelTests
    {
        /// <summary>
        /// Row arrays follow the column order: element id, type id, then the eight numeric columns
        /// in the order listed.
        /// </summary>
        static void Catalogue(params object[][] rows)
        {
            var data = new DataSet();
            var conductors = data.Tables.Add("conductors");
            conductors.Columns.Add("id_element", typeof(string));
            conductors.Columns.Add("id_type", typeof(string));
            foreach (var column in new[] { "diameter", "Tmax", "cross_section", "elastic_module", "alpha", "Tmax_annual", "clearance_pop", "clearance_unpop" })
                conductors.Columns.Add(column, typeof(double));
            foreach (object[] row in rows)
                conductors.Rows.Add(row);
            DAL.myDataSet = data;
        }

        [Fact]
        public void Wires_ComeFromCompleteCatalogueRows_WithVoltageClassAndDiameterInMm()
        {
            // The third row lacks Tmax (DBNull), so the model must skip it as incomplete.
            Catalogue(new object[] { "СИП-2 3х50+1х54,6", "OHLwire", 0.033, 17200, 54.6e-6, 6.25e10, 23e-6, 7700, 6, 5 },
                new object[] { "СИП-3 1х70", "OHLwire10", 0.0137, 20600, 70e-6, 6.25e10, 23e-6, 10300, 7, 6 },
                new object[] { "without Tmax", "OHLwire", 0.012, DBNull.Value, 35e-6, 6.25e10, 23e-6, 5000, 6, 5 });

            var wires = new ConductorsWindowViewModel(false).Wires;

            Assert.Equal(new[] { "СИП-2 3х50+1х54,6", "СИП-3 1х70" }, wires.Select(n => n.Name));
            // Type OHLwire maps to low voltage and OHLwire10 to medium voltage.
            Assert.Equal(new[] { Mech.Conductor.voltage.LV, Mech.Conductor.voltage.MV }, wires.Select(n => n.Voltage).ToArray());
            // The catalogue stores the diameter in metres: 0.033 becomes 33 mm.
            Assert.Equal(33, wires[0].Diameter, 9);
        }

        [Fact]
        public void BranchPicker_OffersOnlyLowVoltageOverheadWires()
        {
            Catalogue(new object[] { "СИП-4 4х25", "OHLwire", 0.024, 4000, 1e-4, 6.3e10, 2.3e-5, 3000, 5, 4 },
                new object[] { "СИП-3 1х70", "OHLwire10", 0.024, 4000, 1e-4, 6.3e10, 2.3e-5, 3000, 5, 4 },
                new object[] { "АВБбШв 4х25", "ucabel", 0.024, 4000, 1e-4, 6.3e10, 2.3e-5, 3000, 5, 4 });

            // With true, only OHLwire rows are offered; the OHLwire10 and ucabel rows are dropped.
            Assert.Equal(new[] { "СИП-4 4х25" }, new ConductorsWindowViewModel(true).Wires.Select(n => n.Name));
        }
    }
}
