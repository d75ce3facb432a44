using System.Linq;
using Xunit;

namespace IXDELOR.Tests
{
    // VM_Calculation and Mech_General_ViewModel cannot load on Mono: they hold VM_Conductor fields, and
    // VM_Conductor holds a System.Windows.Media.Color. This test reaches what the calculation window
    // loads on Mono: the order of the batch report.
    public class VM_CalculationTests
    {
        [Fact]
        public void BatchReport_OrdersCalculationsByNumberInName()
        {
            var names = new[] { "Расчет N10", "Расчет N2", "Расчет", "Расчет N1" };

            Assert.Equal(new[] { "Расчет", "Расчет N1", "Расчет N2", "Расчет N10" }, names.OrderBy(n => n, new NaturalComparator()));
        }
    }
}
