using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace IXDELOR.Tests
{
    // VM_Calculation and Mech_General_ViewModel cannot load on Mono: they hold VM_Conductor fields, and
    // VM_Conductor holds a System.Windows.Media.Color. These tests reach what the calculation window
    // loads on Mono: the catalogue it reads, the wire pickers and the order of the batch report.
    [Collection("DAL.myDataSet")]
    public class VM_CalculationTests
    {
        [Fact]
        public void ShippedCatalogue_HoldsThePoleAndWiresOfTheDefaultCalculation()
        {
            var data = CatalogueTests.Read();
            DAL.myDataSet = data;

            var poles = data.Tables["intemediate_poles"];
            object depth = poles.Select("id = 'СВ95-3'").First()["depth"];
            Assert.NotNull(poles.Rows.Find(new object[] { "СВ95-3", depth }));
            Assert.Contains("СИП-4 4х70", new ConductorsWindowViewModel(false).Wires.Select(n => n.Name));
            Assert.Contains("СИП-4 4х25", new ConductorsWindowViewModel(true).Wires.Select(n => n.Name));
            Assert.All(new[] { "СИП-4 4х70", "СИП-4 4х25" }, n => Assert.True((double)data.Tables["elements"].Rows.Find(n)["weight"] > 0));
        }

        [Fact]
        public void BatchReport_OrdersCalculationsByNumberInName()
        {
            var names = new[] { "Расчет N10", "Расчет N2", "Расчет", "Расчет N1" };

            Assert.Equal(new[] { "Расчет", "Расчет N1", "Расчет N2", "Расчет N10" }, names.OrderBy(n => n, new NaturalComparator()));
        }
    }
}
