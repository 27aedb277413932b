/*
 * Drives the app through PhoneHost's Phone. Launch starts a run, Do sends text commands such as
 * tap, swipe, wait, type, back, leave and return, and Screen renders the visible text. Message
 * boxes are read back from the captured console Output as "[caption] text", and replies to them
 * come in order from the lines queued by Answer. Each test starts from PhoneTest's reset state:
 * trial mode, no data.xml and no license answer. Product, Wrong and Score read the Game control's
 * fields to answer questions and check the score.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Marketplace;
using MultiplicationTables.Manager;
using MultiplicationTables.Model;
using PhoneHost;
using Xunit;

namespace MultiplicationTables.Tests
{
    public class PageTests : PhoneTest
    {
        /// <summary>
        /// Trailing app bar and menu text of the unpaid home page; PaidHome is the same without the
        /// buy button.
        /// </summary>
        private const string Home = "app bar: [take test]  [buy]\nmenu: [jump to]\n";
        private const string PaidHome = "app bar: [take test]\nmenu: [jump to]\n";

        [Fact]
        public void TakeTestScoresTheAnswers()
        {
            var phone = Launch();
            // The swipe moves the pivot on to table two, so the test is taken on that table.
            Do(phone, "swipe", "tap take test");
            var game = phone.Page.ctlTest;
            var screen = phone.Screen();
            Assert.Equal(Visibility.Collapsed, phone.Page.pvtTable.Visibility);
            // While the test runs the tables pivot is hidden, the header names table 2 and the
            // question is 2 times a single digit.
            Assert.Matches(@"\nTake Test \(2\)\n.*\n2 x [1-9] =\n", screen);
            Assert.EndsWith("app bar: [home]  [buy]\nmenu: [jump to]\n", screen);

            var question = game.tbNumberB.Text;
            // A wrong answer leaves the same question on screen.
            Do(phone, "tap " + Wrong(game));
            Assert.Equal(question, game.tbNumberB.Text);
            // Three right answers after one wrong one give 3 of 4, so accuracy is 75%.
            for (var i = 0; i < 3; i++)
            {
                Do(phone, "tap " + Product(game));
            }
            Assert.Contains("[Try again!!!] Sorry, your answer is Wrong!", this.Output.ToString());
            Assert.Contains("[Congratulation!!!] Your answer is Correct!", this.Output.ToString());
            Assert.Equal(new[] { "75%", "3", "1" }, Score(game));

            // The answer is taken before solve, because solve moves on to a new question.
            var answer = Product(game);
            question = game.tbNumberB.Text;
            Do(phone, "tap solve");
            Assert.Contains("[Solution!!!] Correct Answer is " + answer + ".", this.Output.ToString());
            Assert.NotEqual(question, game.tbNumberB.Text);
            // Solving shows the answer but counts neither right nor wrong.
            Assert.Equal(new[] { "75%", "3", "1" }, Score(game));

            // Clear sets all three counters back to zero and hides its own link.
            Do(phone, "tap clear");
            Assert.Equal(new[] { "0%", "0", "0" }, Score(game));
            Assert.Equal(Visibility.Collapsed, game.lnkClear.Visibility);
        }

        [Fact]
        public void LevelsAskTheirRangeUntilTestOver()
        {
            var phone = Launch();
            var game = phone.Page.ctlTest;
            // The first "Test Over" prompt is answered ok, to try again, and the second cancel, to
            // leave the test.
            Answer("ok", "cancel");
            Do(phone, "tap take test");
            var asked = new List<int>();
            // Nine right answers on level 1 ask each multiplier from 1 to 9 once, in some order.
            for (var i = 0; i < 9; i++)
            {
                asked.Add(int.Parse(game.tbNumberB.Text));
                Do(phone, "tap " + Product(game));
            }
            Assert.Equal(Enumerable.Range(1, 9), asked.OrderBy(b => b));
            Assert.Contains("[Test Over] You have attempted all the questions for \"one\" table. Want to try again?", this.Output.ToString());
            Assert.Equal(Visibility.Visible, game.Visibility);

            // After ok a new round starts; nine more answers end it, and cancel closes the test
            // and returns home.
            for (var i = 0; i < 9; i++)
            {
                Do(phone, "tap " + Product(game));
            }
            Assert.Equal(Visibility.Collapsed, game.Visibility);
            Assert.EndsWith(Home, phone.Screen());

            // Level 2 asks two-digit numbers and level 3 three-digit ones.
            Do(phone, "tap take test", "tap level 2");
            Assert.InRange(int.Parse(game.tbNumberB.Text), 10, 99);
            Do(phone, "tap level 3");
            Assert.InRange(int.Parse(game.tbNumberB.Text), 100, 999);
            for (var i = 0; i < 9; i++)
            {
                Do(phone, "tap " + Product(game));
            }
            Do(phone, "tap level 1");
            // The count stays at two: the nine answers at level 3 bring no further "Test Over",
            // and level 1 asks from 1 to 9 again.
            Assert.Equal(2, Regex.Matches(this.Output.ToString(), "Test Over").Count);
            Assert.InRange(int.Parse(game.tbNumberB.Text), 1, 9);
        }

        [Fact]
        public void TrialTimeRunsOutForGood()
        {
            var phone = Launch();
            var game = phone.Page.ctlTest;
            // Twenty seconds on the home page cost nothing; the ten-second trial clock starts only
            // once a test is taken.
            Do(phone, "wait 20", "tap take test");
            Assert.Contains("\n10 secs\n", phone.Screen());
            // At 0 secs the limit is not yet reached; only the next second ends the test.
            Do(phone, "wait 10");
            Assert.Equal("0 secs", game.tblkTrial.Text);
            Assert.DoesNotContain("Trial Limit Reached", this.Output.ToString());

            Do(phone, "wait 1");
            Assert.Contains("[Trial Limit Reached] You can only take test for ten seconds in trial mode.", this.Output.ToString());
            Assert.Equal(Visibility.Collapsed, game.Visibility);
            // Once spent, the trial time stays spent: taking a test again shows the limit message
            // at once and the test stays hidden.
            Do(phone, "tap take test");
            Assert.Equal(2, Regex.Matches(this.Output.ToString(), "Trial Limit Reached").Count);
            Assert.Equal(Visibility.Collapsed, game.Visibility);
            Assert.EndsWith(Home, phone.Screen());
        }

        [Fact]
        public void TrialModesDisableTheirFeature()
        {
            var phone = Launch();
            var game = phone.Page.ctlTest;
            Do(phone, "tap take test");
            // TrialMode is set on the control directly; Feature disables solve, and tapping it
            // shows no solution.
            game.TrialMode = TrialMode.Feature;
            Assert.Contains("\n[solve] (disabled)\n", phone.Screen());
            Do(phone, "tap solve");
            Assert.DoesNotContain("Solution", this.Output.ToString());

            // Level mode disables level 3 instead and enables solve again.
            game.TrialMode = TrialMode.Level;
            Assert.Contains("( ) level 3 (disabled)\n", phone.Screen());
            Assert.Contains("\n[solve]\n", phone.Screen());
        }

        [Fact]
        public void JumpToGoesToAValidTable()
        {
            var phone = Launch();
            var page = phone.Page;
            // Three seconds pass with the jump-to grid open, yet the clock still reads 10 secs, so
            // it pauses while the grid is shown.
            Do(phone, "tap take test", "tap jump to", "wait 3");
            Assert.Equal(Visibility.Visible, page.gridJumpTo.Visibility);
            Assert.Equal("10 secs", page.ctlTest.tblkTrial.Text);
            // Out-of-range, non-numeric and empty input each give the same message and keep the
            // grid open.
            foreach (var input in new[] { "0", "21", "abc", "" })
            {
                Do(phone, "type " + input, "tap jump");
            }
            Assert.Equal(4, Regex.Matches(this.Output.ToString(), @"\[Invalid input!!!\] Please enter number between 1 to 20\.").Count);
            Assert.Equal(Visibility.Visible, page.gridJumpTo.Visibility);

            // After cancel the clock runs again, 10 down to 7 after three seconds.
            Do(phone, "tap cancel", "wait 3");
            Assert.Equal(Visibility.Collapsed, page.gridJumpTo.Visibility);
            Assert.Equal("7 secs", page.ctlTest.tblkTrial.Text);

            // A valid number closes the grid, leaves the test and shows that table on the home
            // page.
            Do(phone, "tap jump to", "type 5", "tap jump");
            Assert.Equal(Visibility.Collapsed, page.gridJumpTo.Visibility);
            Assert.StartsWith("multipication tables (trial mode)\nfive\n5 x 1 = 5\n", phone.Screen());
            Assert.EndsWith(Home, phone.Screen());
        }

        [Fact]
        public void BackGoesHomeFromATestThenCloses()
        {
            var phone = Launch();
            Do(phone, "tap take test");
            // The first back during a test is handled and returns to the tables; at home the
            // second back returns false.
            Assert.True(phone.Do("back"));
            Assert.Equal(Visibility.Visible, phone.Page.pvtTable.Visibility);
            Assert.EndsWith(Home, phone.Screen());
            Assert.False(phone.Do("back"));
        }

        [Fact]
        public void BuyOpensTheStoreAndAPurchaseIsKept()
        {
            Do(Launch(), "tap buy");
            Assert.Contains("[store] the app's page in the store opens", this.Output.ToString());

            // The license check now reports false, and this launch is expected to show no trial
            // clock and to store the purchase in data.xml.
            LicenseInformation.AnswerForTest(() => false);
            var phone = Launch();
            Do(phone, "tap take test");
            Assert.DoesNotContain("secs", phone.Screen());
            Assert.True(StoreManager.Find<ConfigData>("data.xml").HasPurchasedLicense);

            // With the check failing, the purchase saved in data.xml keeps the app in paid mode
            // and no error message is shown.
            LicenseInformation.AnswerForTest(() => { throw new InvalidOperationException("no network"); });
            phone = Launch();
            Assert.StartsWith("multiplication tables\none\n", phone.Screen());
            Assert.EndsWith(PaidHome, phone.Screen());
            Assert.DoesNotContain("Required", this.Output.ToString());
        }

        [Theory]
        [InlineData("Internet Connectivity Required")]
        [InlineData("Memory space Required")]
        public void AFailedCheckDisablesThePage(string caption)
        {
            if (caption.StartsWith("Internet"))
            {
                // The license check fails and no saved purchase exists, since Reset removed
                // data.xml.
                LicenseInformation.AnswerForTest(() => { throw new InvalidOperationException("no network"); });
            }
            else
            {
                using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
                using (var stream = storage.CreateFile("data.xml"))
                {
                    // A single byte is not an XML document, so reading data.xml fails.
                    stream.WriteByte((byte)'x');
                }
            }
            var phone = Launch();
            Assert.Contains("[" + caption + "]", this.Output.ToString());
            // Either failure shows a message box, disables the page and greys the app bar and
            // menu, so take test does nothing.
            Assert.False(phone.Page.IsEnabled);
            Assert.EndsWith("app bar: [take test] (disabled)  [buy] (disabled)\nmenu: [jump to] (disabled)\n", phone.Screen());
            Do(phone, "tap take test");
            Assert.Equal(Visibility.Collapsed, phone.Page.ctlTest.Visibility);
        }

        [Fact]
        public void ComingBackChecksTheTrialAndShowsTheTables()
        {
            var phone = Launch();
            // The license answer changes after launch; leaving and returning checks it again and
            // shows the paid title with all twenty tables.
            LicenseInformation.AnswerForTest(() => false);
            Do(phone, "leave", "return");
            Assert.StartsWith("multiplication tables\none\n1 x 1 = 1\n", phone.Screen());
            Assert.EndsWith(PaidHome, phone.Screen());
            Assert.Equal(20, phone.Page.pvtTable.ItemsSource.Cast<object>().Count());
        }

        /// <summary>
        /// The right answer for the question on screen: the product of the two operands shown.
        /// </summary>
        private static int Product(Game game)
        {
            return int.Parse(game.tbNumberA.Text) * int.Parse(game.tbNumberB.Text);
        }

        /// <summary>
        /// First choice whose label differs from the product; a question needs at least one wrong
        /// choice, or First throws.
        /// </summary>
        private static string Wrong(Game game)
        {
            return game.spChoices.Children.Cast<RadioButton>().Select(r => (string)r.Content).First(c => c != Product(game).ToString());
        }

        /// <summary>
        /// Accuracy, right count and wrong count, in that order.
        /// </summary>
        private static string[] Score(Game game)
        {
            return new[] { game.tblkAccuracy.Text, game.tblkCorrect.Text, game.tblkWrong.Text };
        }
    }
}
