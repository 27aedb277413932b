// Stand-in of the Windows Phone 7.1 SDK (System.Windows of Silverlight for Windows Phone): only the
// members that src/ and its XAML use. See DESIGN.md.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Interop;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
            this.Host = new SilverlightHost();
            this.Resources = new ResourceDictionary();
            this.ApplicationLifetimeObjects = new List<object>();
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public ResourceDictionary Resources { get; set; }

        public IList ApplicationLifetimeObjects { get; private set; }

        public SilverlightHost Host { get; private set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Loads the XAML embedded as "/Assembly;component/Path.xaml" onto the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var parts = resourceLocator.OriginalString.TrimStart('/').Split(new[] { ";component/" }, 2, StringSplitOptions.None);
            XamlLoader.Load(component, XamlLoader.Read(Assembly.Load(parts[0]), parts[1]));
        }

        /// <summary>
        /// Runs a handler that the host called; its exception goes to UnhandledException and is
        /// thrown on only when no handler marks it handled.
        /// </summary>
        internal static void Raise(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception)
            {
                var args = new ApplicationUnhandledExceptionEventArgs();
                Current.UnhandledException?.Invoke(Current, args);
                if (!args.Handled)
                    throw;
            }
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel
    }

    public enum MessageBoxResult
    {
        None,
        OK,
        Cancel
    }

    /// <summary>
    /// Writes "[caption] text" to the console; with OKCancel the answer is the next line, ok or cancel.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[" + caption + "] " + messageBoxText);
            if (button == MessageBoxButton.OK)
                return MessageBoxResult.OK;
            Console.WriteLine("ok or cancel?");
            var answer = Console.ReadLine();
            return answer != null && answer.Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue)
        {
            this.DefaultValue = defaultValue;
        }

        public object DefaultValue { get; private set; }
    }

    public class DependencyProperty
    {
        private DependencyProperty(PropertyMetadata metadata)
        {
            this.Metadata = metadata;
        }

        internal PropertyMetadata Metadata { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return new DependencyProperty(typeMetadata);
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return _values.TryGetValue(dp, out value) ? value : dp.Metadata.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            _values[dp] = value;
        }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : DependencyObject
    {
        public UIElement()
        {
            this.IsHitTestVisible = true;
        }

        public Visibility Visibility { get; set; }

        public bool IsHitTestVisible { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        private object _dataContext;

        internal Dictionary<string, object> NameScope { get; set; }

        internal List<KeyValuePair<PropertyInfo, string>> Bindings = new List<KeyValuePair<PropertyInfo, string>>();

        public string Name { get; set; }

        public object Tag { get; set; }

        public FrameworkElement Parent { get; internal set; }

        public event RoutedEventHandler Loaded;

        /// <summary>
        /// Inherited from the parent unless set; setting it feeds the bindings of the element and
        /// of everything under it.
        /// </summary>
        public object DataContext
        {
            // Bindings are refreshed only when DataContext is set on this element or on an
            // ancestor. Gaining a Parent later, or a change inside the context object, leaves them
            // as they were. Silverlight bindings follow changes to the inherited DataContext and
            // to PropertyChanged.
            get { return _dataContext ?? (this.Parent == null ? null : this.Parent.DataContext); }
            set
            {
                _dataContext = value;
                this.UpdateBindings();
            }
        }

        internal virtual IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return Enumerable.Empty<FrameworkElement>(); }
        }

        /// <summary>
        /// Looks the name up in the name scope of the XAML that this element belongs to.
        /// </summary>
        public object FindName(string name)
        {
            for (var element = this; element != null; element = element.Parent)
            {
                if (element.NameScope != null)
                {
                    object found;
                    return element.NameScope.TryGetValue(name, out found) ? found : null;
                }
            }
            return null;
        }

        internal void RaiseLoaded()
        {
            this.Loaded?.Invoke(this, new RoutedEventArgs());
        }

        private void UpdateBindings()
        {
            var context = this.DataContext;
            foreach (var binding in this.Bindings)
            {
                // The path is a single property name, read by reflection once. A dotted path, or a
                // name the context lacks, makes GetProperty give null, and this line throws. A
                // Silverlight binding with a bad path only leaves the target at its default.
                var value = context == null || binding.Value == null ? context : context.GetType().GetProperty(binding.Value).GetValue(context);
                binding.Key.SetValue(this, binding.Key.PropertyType == typeof(string) && value != null ? value.ToString() : value);
            }
            foreach (var child in this.LogicalChildren)
            {
                child.UpdateBindings();
            }
        }
    }

    /// <summary>
    /// Keeps its XAML until LoadContent creates the elements anew.
    /// </summary>
    public class DataTemplate : DependencyObject
    {
        internal XElement Content { get; set; }

        public DependencyObject LoadContent()
        {
            return (DependencyObject)XamlLoader.Create(this.Content, null, new Dictionary<string, object>());
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public SilverlightHost()
        {
            this.Settings = new Settings();
        }

        public Settings Settings { get; private set; }
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Navigation
{
    /// <summary>
    /// Empty in this stub, so the back stack records only how many pages lie behind. The SDK's
    /// JournalEntry carries the page's Source Uri.
    /// </summary>
    public class JournalEntry
    {
    }

    public class NavigationService
    {
        internal readonly List<JournalEntry> Entries = new List<JournalEntry>();

        public IEnumerable<JournalEntry> BackStack
        {
            get { return this.Entries; }
        }

        public JournalEntry RemoveBackEntry()
        {
            var entry = this.Entries.Last();
            this.Entries.Remove(entry);
            return entry;
        }
    }

    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>
    /// Time passes only when the host says so, through Elapse.
    /// </summary>
    public class DispatcherTimer
    {
        private static readonly List<DispatcherTimer> running = new List<DispatcherTimer>();
        private readonly Application _application = Application.Current;
        private TimeSpan _elapsed;

        public TimeSpan Interval { get; set; }

        public bool IsEnabled
        {
            get { return running.Contains(this); }
        }

        public event EventHandler Tick;

        public void Start()
        {
            _elapsed = TimeSpan.Zero;
            if (!this.IsEnabled)
                running.Add(this);
        }

        public void Stop()
        {
            running.Remove(this);
        }

        /// <summary>
        /// The host's call: lets the span pass, so each running timer of the current app ticks once
        /// per elapsed Interval.
        /// </summary>
        public static void Elapse(TimeSpan span)
        {
            foreach (var timer in running.Where(t => t._application == Application.Current).ToList())
            {
                timer._elapsed += span;
                while (timer.IsEnabled && timer.Interval > TimeSpan.Zero && timer._elapsed >= timer.Interval)
                {
                    timer._elapsed -= timer.Interval;
                    Application.Raise(() => timer.Tick?.Invoke(timer, EventArgs.Empty));
                }
            }
        }
    }
}

namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        public static bool IsInDesignTool
        {
            get { return false; }
        }
    }
}
