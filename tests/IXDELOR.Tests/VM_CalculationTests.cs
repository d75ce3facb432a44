using System.Linq;
using Xunit;

namespace IXDELOR.Tests
{
    // VM_Calculation and Mech_General_ViewModel cannot load on Mono: they hold VM_Conductor fields, and
    // VM_Conductor holds a System.Windows.Media.Color. These tests reach what the calculation window
    // loads on Mono: the wires of its default calculation in the shipped catalogue, and the order of the batch report.
    [Collection("DAL.myDataSet")]
    public class VM_CalculationTests
    {
        [Fact]
        public void ShippedCatalogue_HoldsTheWiresOfTheDefaultCalculation()
        {
            var data = CatalogueTests.Read();
            DAL.myDataSet = data;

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
