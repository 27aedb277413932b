/*
 * Tests the model and storage code without launching a phone: how Table spells its number, how
 * MainViewModel.LoadData merges ranges, a save, find and delete round trip through StoreManager,
 * and how TrialModeTypeConverter parses names. The assembly attribute turns off parallel runs for
 * every test class, because the page tests swap the process-wide console and app statics.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using MultiplicationTables.Manager;
using MultiplicationTables.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MultiplicationTables.Tests
{
    public class ModelTests
    {
        [Theory]
        [InlineData(1, "one")]
        [InlineData(13, "thirteen")]
        [InlineData(40, "forty")]
        [InlineData(21, "twenty-one")]
        [InlineData(105, "one hundred five")]
        [InlineData(0, "zero")]
        [InlineData(-3, "minus three")]
        public void TableNumberStringSpellsTheNumber(int number, string words)
        {
            Assert.Equal(words, new Table() { TableNumber = number }.TableNumberString);
        }

        [Fact]
        public void LoadDataBuildsEachTableOnce()
        {
            var viewModel = new MainViewModel();
            viewModel.LoadData(1, 10);
            // The second range overlaps 5 to 10, yet the tables are expected to read 1 to 20
            // exactly once each, so numbers already loaded must not be added again.
            viewModel.LoadData(5, 20);

            Assert.Equal(Enumerable.Range(1, 20), viewModel.Tables.Select(t => t.TableNumber));
            // Index 6 is table 7 and row index 2 is its third row, so the row should read 7, 3,
            // 21.
            var row = viewModel.Tables[6].TableRows[2];
            Assert.Equal(new[] { 7, 3, 21 }, new[] { row.LineOne, row.LineTwo, row.LineThree });
            Assert.True(viewModel.IsDataLoaded);
        }

        [Fact]
        public void StoreManagerSavesAndFinds()
        {
            StoreManager.Save("test.xml", new ConfigData() { HasPurchasedLicense = true });
            try
            {
                Assert.True(StoreManager.Find<ConfigData>("test.xml").HasPurchasedLicense);
            }
            finally
            {
                // Deleted directly in finally so test.xml never outlives the test; the next Find
                // then expects null for a missing file.
                IsolatedStorageFile.GetUserStoreForApplication().DeleteFile("test.xml");
            }
            Assert.Null(StoreManager.Find<ConfigData>("test.xml"));
        }

        [Fact]
        public void TrialModeConverterReadsNamesInAnyCase()
        {
            var converter = new TrialModeTypeConverter();
            Assert.Equal(TrialMode.Time, converter.ConvertFrom("time"));
            Assert.Equal(TrialMode.Level, converter.ConvertFrom("LEVEL"));
            // A name that is not a TrialMode member is expected to throw rather than fall back to
            // a default.
            Assert.Throws<ArgumentException>(() => converter.ConvertFrom("Forever"));
        }
    }
}
