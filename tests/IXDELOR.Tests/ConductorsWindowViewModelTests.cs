using System;
using System.Data;
using System.Linq;
using Xunit;

namespace IXDELOR.Tests
{
    [Collection("DAL.myDataSet")]
    public class ConductorsWindowViewModelTests
    {
        [Fact]
        public void Wires_ComeFromCompleteCatalogueRows_WithVoltageClassAndDiameterInMm()
        {
            var data = new DataSet();
            var conductors = data.Tables.Add("conductors");
            conductors.Columns.Add("id_element", typeof(string));
            conductors.Columns.Add("id_type", typeof(string));
            foreach (var column in new[] { "diameter", "Tmax", "cross_section", "elastic_module", "alpha", "Tmax_annual", "clearance_pop", "clearance_unpop" })
                conductors.Columns.Add(column, typeof(double));
            conductors.Rows.Add("СИП-2 3х50+1х54,6", "OHLwire", 0.033, 17200, 54.6e-6, 6.25e10, 23e-6, 7700, 6, 5);
            conductors.Rows.Add("СИП-3 1х70", "OHLwire10", 0.0137, 20600, 70e-6, 6.25e10, 23e-6, 10300, 7, 6);
            conductors.Rows.Add("without Tmax", "OHLwire", 0.012, DBNull.Value, 35e-6, 6.25e10, 23e-6, 5000, 6, 5);
            DAL.myDataSet = data;

            var wires = new ConductorsWindowViewModel(false).Wires;

            Assert.Equal(new[] { "СИП-2 3х50+1х54,6", "СИП-3 1х70" }, wires.Select(n => n.Name));
            Assert.Equal(new[] { Mech.Conductor.voltage.LV, Mech.Conductor.voltage.MV }, wires.Select(n => n.Voltage).ToArray());
            Assert.Equal(33, wires[0].Diameter, 9);
        }
    }
}
