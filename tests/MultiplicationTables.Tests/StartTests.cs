/*
 * Checks a first launch: the trial title, table one's ten rows, the unpaid app bar and menu,
 * twenty tables in the pivot and a saved data.xml with no purchase.
 */
using System.Linq;
using MultiplicationTables.Manager;
using MultiplicationTables.Model;
using Xunit;

namespace MultiplicationTables.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void LaunchShowsTheTablesInTrialMode()
        {
            var phone = Launch();

            var rows = string.Join("\n", Enumerable.Range(1, 10).Select(i => "1 x " + i + " = " + i));
            Assert.Equal("multipication tables (trial mode)\none\n" + rows + "\napp bar: [take test]  [buy]\nmenu: [jump to]\n", phone.Screen());
            Assert.Equal(20, phone.Page.pvtTable.ItemsSource.Cast<object>().Count());
            Assert.False(StoreManager.Find<ConfigData>("data.xml").HasPurchasedLicense);
        }
    }
}
