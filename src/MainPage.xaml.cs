/*
 * Hosts the multiplication table pivot, the test control and a jump-to panel, with an
 * AppBarManager switching between the views. On load it shuts the page down when the app flags
 * exit. Otherwise it fills the shared view model with tables 1 to 20 if they are not loaded yet,
 * then binds it. The jump panel, opened from the menu, pauses a running test. Cancel resumes that
 * test, while a valid jump goes home and selects the table's pivot item.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using MultiplicationTables.Manager;
using Microsoft.Phone.Shell;
using System.ComponentModel;

namespace MultiplicationTables
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Upper bound both for the tables loaded and for the numbers the jump panel accepts.
        /// </summary>
        const int MAXTABLESCOUNT = 20;
        AppBarManager _appBarManager = new AppBarManager();
        
        // Constructor
        public MainPage()
        {
            InitializeComponent();
            this.Loaded+=new RoutedEventHandler(MainPage_Loaded);
            
            _appBarManager.Initialise(this.ApplicationBar, this);
            
            if ((App.Current as App).IsTrial)
            {
                this.pvtTable.Title = "multipication tables (trial mode)";
            }
        }
        
        protected override void OnBackKeyPress(CancelEventArgs e)
        {           
            // A collapsed pivot means another view, such as the test, is showing; Back then
            // returns home instead of leaving the page.
            if (pvtTable.Visibility == System.Windows.Visibility.Collapsed)
            {                
                e.Cancel = true;
                _appBarManager.ShowHome();
            }
            else
            {
                e.Cancel = false;
            }
            
            base.OnBackKeyPress(e);
        }

        /// <summary>
        /// Empties the back stack and disables the page, its menu and its icon buttons, so nothing
        /// on the page responds any more.
        /// </summary>
        private void Exit()
        {
            if (this.NavigationService != null && this.NavigationService.BackStack != null)
            {
                while (this.NavigationService.BackStack.Any())
                {
                    this.NavigationService.RemoveBackEntry();
                }
            }

            this.IsHitTestVisible = this.IsEnabled = false;
            if (this.ApplicationBar != null)
            {
                this.ApplicationBar.IsMenuEnabled=false;
                foreach (var button in this.ApplicationBar.Buttons.OfType<ApplicationBarIconButton>())
                {
                    button.IsEnabled = false;
                }
            }
        }

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            if ((App.Current as App).IsExit)
            {
                Exit();
            }

            // The data is loaded once, by this page or by Application_Activated, but every page,
            // also the new one after tombstoning, gets the view model.
            if (!App.ViewModel.IsDataLoaded)
                App.ViewModel.LoadData(1, MAXTABLESCOUNT);
            this.DataContext = App.ViewModel;
        }       

        private void ApplicationBarMenuItem_Click(object sender, EventArgs e)
        {
            if (ctlTest.Visibility == Visibility.Visible)
            {
                this.ctlTest.StopGame();
            }

            this.gridJumpTo.Visibility = Visibility.Visible;
        }

        private void Button_Jump_Click(object sender, RoutedEventArgs e)
        {
            var seed = 0;
            // A failed parse, 0 or 21 all get the same message and leave the panel open.
            if(!int.TryParse(txtJumpTo.Text, out seed) ||  seed < 1 || seed > MAXTABLESCOUNT )
            {
                MessageBox.Show("Please enter number between 1 to 20.", "Invalid input!!!", MessageBoxButton.OK);
                return;
            }
            _appBarManager.ShowHome();
            // Tables start at 1 and pivot indexes at 0, so entering 7 selects index 6.
            pvtTable.SelectedIndex = seed - 1;
            this.gridJumpTo.Visibility=System.Windows.Visibility.Collapsed;
            this.txtJumpTo.Text = "";            
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.txtJumpTo.Text = "";
            this.gridJumpTo.Visibility = System.Windows.Visibility.Collapsed;

            if (ctlTest.Visibility == Visibility.Visible)
            {
                this.ctlTest.ResumeGame();
            }
        }
    }
}
