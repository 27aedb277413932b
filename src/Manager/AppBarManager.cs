/*
 * Switches MainPage between its table view and its test view and rebuilds the application bar
 * buttons to match. Initialise must run first, since every other method uses the stored bar and
 * page. Buttons are tracked by position: "take test" or "home" sits at index 0, and the trial-only
 * "buy" button stays last.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

namespace MultiplicationTables.Manager
{
    public class AppBarManager
    {
        Microsoft.Phone.Tasks.MarketplaceDetailTask _marketPlaceDetailTask = new MarketplaceDetailTask();

        public AppBarManager()
        {
        }

        IApplicationBar _bar;
        MainPage _mainPage;
        /// <summary>
        /// On a trial licence, buy is added while the bar is empty, then take test is inserted at
        /// index 0, giving [take test, buy].
        /// </summary>
        public void Initialise(IApplicationBar bar, MainPage mainPage)
        {
            _bar = bar;
            _mainPage = mainPage;

            App app = Application.Current as App;
            if (app.IsTrial)
            {
                AddBuyButton();
            }
            AddTakeTestButton();
        }

        public void ShowHome()
        {
            _mainPage.pvtTable.Visibility = System.Windows.Visibility.Visible;
            _mainPage.ctlTest.Visibility = System.Windows.Visibility.Collapsed;

            // Clearing the bar also drops the home button that test mode put at index 0, so the
            // home layout can be rebuilt from an empty bar.
            _bar.Buttons.Clear();
            App app = Application.Current as App;
            if (app.IsTrial)
            {
                AddBuyButton();
            }
            AddTakeTestButton();

            _mainPage.ctlTest.StopGame();
        }

        private void AddHomeButton()
        {
            ApplicationBarIconButton oLaunch = new ApplicationBarIconButton();
            oLaunch.Text = "home";
            oLaunch.IconUri = new Uri("/Images/home.png", UriKind.Relative);
            oLaunch.Click += new EventHandler(HomeButton_Click);
            _bar.Buttons.Insert(0, oLaunch);
        }

        private void RemoveHomeButton()
        {
            _bar.Buttons.RemoveAt(0);
        }

        private void AddBuyButton()
        {
            ApplicationBarIconButton oBuy = new ApplicationBarIconButton();
            oBuy.Text = "buy";
            oBuy.IconUri = new Uri("/Images/cart.png", UriKind.Relative);
            oBuy.Click += new EventHandler(BuyButton_Click);
            
            // An empty bar gets a plain Add. Otherwise the button goes in before the current last
            // one; with one button present it lands at index 0.
            if( _bar.Buttons.Count == 0 )
                _bar.Buttons.Add(oBuy);
            else
                _bar.Buttons.Insert(_bar.Buttons.Count-1, oBuy);
        }

        private void RemoveBuyButton()
        {
            _bar.Buttons.RemoveAt(_bar.Buttons.Count-1);
        }

        private void AddTakeTestButton()
        {
            ApplicationBarIconButton oStart = new ApplicationBarIconButton();
            oStart.Text = "take test";
            oStart.IconUri = new Uri("/Images/timer.png", UriKind.Relative);
            oStart.Click += new EventHandler(TakeTestButton_Click);
            _bar.Buttons.Insert(0, oStart);
        }

        private void RemoveTakeTestButton()
        {
            _bar.Buttons.RemoveAt(0);
        }

        private void TakeTestButton_Click(object sender, EventArgs e)
        {
            _mainPage.pvtTable.Visibility = System.Windows.Visibility.Collapsed;
            _mainPage.ctlTest.Visibility = System.Windows.Visibility.Visible;

            // This only works if take test is at index 0. Swapping it for home turns [take test,
            // buy] into [home, buy].
            RemoveTakeTestButton();
            AddHomeButton();
            // Pivot indexes start at 0, so the first pivot item is passed as 1.
            _mainPage.ctlTest.StartGame(this, _mainPage.pvtTable.SelectedIndex + 1);
        }

        private void  BuyButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                _marketPlaceDetailTask.Show();
            }
            catch
            {
            }
        }

        private void HomeButton_Click(object sender, EventArgs e)
        {
            ShowHome();
        }
    }
}
