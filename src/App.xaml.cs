using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Marketplace;
using MultiplicationTables.Model;
using MultiplicationTables.Manager;

namespace MultiplicationTables
{
    public partial class App : Application
    {
        /// <summary>
        /// Starts as trial so nothing is unlocked until the license check says otherwise.
        /// </summary>
        private static bool _isTrial = true;
        private static bool _isExit = false;
        private static MainViewModel viewModel = null;
        LicenseInformation _licenseInformation = new LicenseInformation();

        /// <summary>
        /// Reads the saved purchase flag and only asks the store while no purchase has been
        /// recorded. A store failure or a storage failure leaves the app in trial mode and sets the
        /// exit flag.
        /// </summary>
        private void CheckTrialMode()
        {
            try
            {
                // A missing file yields null and is treated as not purchased.
                ConfigData configData = StoreManager.Find<ConfigData>("data.xml");
                if (configData == null)
                {
                    configData = new ConfigData();
                }
                if( !configData.HasPurchasedLicense )
                {
                    try
                    {
                        // Any exception from the store query is taken to mean there is no network.
                        _isTrial = _licenseInformation.IsTrial();
                    }
                    catch
                    {
                        MessageBox.Show("Application requires internet access, please enable it on your device. Thanks.",
                                    "Internet Connectivity Required", MessageBoxButton.OK);
                        _isExit = true;
                        _isTrial = true;
                    }
                    try
                    {
                        // Saves every outcome, so a later run skips the store query only after a
                        // confirmed purchase.
                        configData.HasPurchasedLicense = !_isTrial;
                        StoreManager.Save("data.xml", configData);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // A recorded purchase is trusted without asking the store.
                    _isTrial = false;
                }
            }
            catch
            {
                MessageBox.Show("Application requires memory space on your device, please free up some space. Thanks.",
                                    "Memory space Required", MessageBoxButton.OK);
                _isExit = true;
                _isTrial = true;
            }
        }

        public bool IsTrial
        {
            get { return _isTrial; }
        }

        public bool IsExit
        {
            get { return _isExit; }
        }

        /// <summary>
        /// Provides access to the view model shared by the application's pages.
        /// </summary>
        /// <returns>The shared view model.</returns>
        public static MainViewModel ViewModel
        {
            get
            {
                // Delay creation of the view model until necessary
                if (viewModel == null)
                    viewModel = new MainViewModel();

                return viewModel;
            }
        }

        // Easy access to the root frame of the Phone Application.
        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        // Constructor
        public App()
        {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;

            // Standard XAML initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
            }
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            CheckTrialMode();
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // Reloads the view model when returning from the background with no loaded data.
            if (!App.ViewModel.IsDataLoaded)
            {
                // Loads the tables numbered 1 through 20.
                App.ViewModel.LoadData(1, 20);
            }
            // Runs on every activation as well as launch, so a purchase made from the store page
            // is picked up when the user comes back.
            CheckTrialMode();
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Marks failed navigations as handled so the app keeps running.
            e.Handled = true;
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Every unhandled exception is marked handled, so the app is never closed by an error
            // that reaches this point.
            e.Handled = true;
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
