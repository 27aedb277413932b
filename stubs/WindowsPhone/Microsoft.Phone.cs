// Stand-in of the Windows Phone 7.1 SDK (Microsoft.Phone): only the members that src/ and its XAML
// use. See DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl
    {
        public IApplicationBar ApplicationBar { get; set; }

        public NavigationService NavigationService { get; internal set; }

        /// <summary>
        /// The host's call: the phone's back key. True when the page lets the app close.
        /// </summary>
        public bool PressBackKey()
        {
            var args = new CancelEventArgs();
            Application.Raise(() => this.OnBackKeyPress(args));
            return !args.Cancel;
        }

        protected virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly NavigationService _navigationService = new NavigationService();

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Creates the page named by the x:Class of the app's XAML at that path and shows it.
        /// </summary>
        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page;
            try
            {
                var assembly = Application.Current.GetType().Assembly;
                var root = XamlLoader.Read(assembly, source.OriginalString.TrimStart('/'));
                page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType((string)root.Attribute(XamlLoader.X + "Class")));
            }
            catch (Exception)
            {
                var args = new NavigationFailedEventArgs();
                this.NavigationFailed?.Invoke(this, args);
                if (!args.Handled)
                    throw;
                return false;
            }
            if (this.Content != null)
                _navigationService.Entries.Add(new JournalEntry());
            page.NavigationService = _navigationService;
            this.Content = page;
            // Navigated and then the page's Loaded both run inside this call, before it returns
            // true. On the phone, Navigate only starts the navigation, which completes later and
            // asynchronously.
            Application.Raise(() =>
            {
                this.Navigated?.Invoke(this, new NavigationEventArgs());
                page.RaiseLoaded();
            });
            return true;
        }
    }

    public class Pivot : ItemsControl
    {
        public object Title { get; set; }

        public int SelectedIndex { get; set; }

        public DataTemplate HeaderTemplate { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public interface IApplicationBar
    {
        IList Buttons { get; }

        IList MenuItems { get; }

        bool IsMenuEnabled { get; set; }

        bool IsVisible { get; set; }
    }

    public class ApplicationBar : IApplicationBar
    {
        public ApplicationBar()
        {
            this.Buttons = new List<object>();
            this.MenuItems = new List<object>();
            this.IsMenuEnabled = this.IsVisible = true;
        }

        public IList Buttons { get; private set; }

        public IList MenuItems { get; private set; }

        public bool IsMenuEnabled { get; set; }

        public bool IsVisible { get; set; }
    }

    public class ApplicationBarMenuItem
    {
        public ApplicationBarMenuItem()
        {
            this.IsEnabled = true;
        }

        public string Text { get; set; }

        public bool IsEnabled { get; set; }

        public event EventHandler Click;

        /// <summary>
        /// The host's call: a tap on the item.
        /// </summary>
        public void Tap()
        {
            Application.Raise(() => this.Click?.Invoke(this, EventArgs.Empty));
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Empty in this stub. The SDK's ActivatedEventArgs also has IsApplicationInstancePreserved,
    /// which tells whether the app comes back from dormancy with its objects intact.
    /// </summary>
    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Raises the app's lifecycle events when the host says so.
    /// </summary>
    public class PhoneApplicationService
    {
        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;

        public void Launch()
        {
            Application.Raise(() => this.Launching?.Invoke(this, new LaunchingEventArgs()));
        }

        public void Activate()
        {
            Application.Raise(() => this.Activated?.Invoke(this, new ActivatedEventArgs()));
        }

        public void Deactivate()
        {
            Application.Raise(() => this.Deactivated?.Invoke(this, new DeactivatedEventArgs()));
        }

        public void Close()
        {
            Application.Raise(() => this.Closing?.Invoke(this, new ClosingEventArgs()));
        }
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>
    /// The store's answer: trial (unpaid). Only a test's own call to AnswerForTest changes it.
    /// </summary>
    public class LicenseInformation
    {
        private static Func<bool> store = () => true;

        public static void AnswerForTest(Func<bool> isTrial)
        {
            store = isTrial ?? (() => true);
        }

        public bool IsTrial()
        {
            return store();
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class MarketplaceDetailTask
    {
        /// <summary>
        /// Only says that the store's page of the app opens.
        /// </summary>
        public void Show()
        {
            Console.WriteLine("[store] the app's page in the store opens");
        }
    }
}
