// The terminal host: does the phone's part and no more. It starts the app as the phone does, shows
// what the screen holds and passes a person's commands on, one a line. See DESIGN.md.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using MultiplicationTables;

namespace PhoneHost
{
    public class Phone
    {
        private const string Help = "commands: tap X, type X, swipe, swipe back, wait N, back, leave, return";
        private readonly Uri _startPage;
        private readonly Dictionary<string, Action> _taps = new Dictionary<string, Action>();
        private TextBox _textBox;
        private Pivot _pivot;
        private bool _inBackground;

        public Phone()
        {
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml"));
            var page = manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
            _startPage = new Uri("/" + page, UriKind.Relative);
        }

        public App App { get; private set; }

        public MainPage Page
        {
            get { return (MainPage)this.App.RootFrame.Content; }
        }

        private PhoneApplicationService Service
        {
            get { return this.App.ApplicationLifetimeObjects.OfType<PhoneApplicationService>().First(); }
        }

        /// <summary>
        /// A new App, Launching (Activated when it comes back) and the start page.
        /// </summary>
        public void Start(bool comingBack = false)
        {
            this.App = new App();
            if (comingBack)
                this.Service.Activate();
            else
                this.Service.Launch();
            // Both launch and return open the start page named in the manifest. A phone that
            // revives a tombstoned app instead shows the page the app left, with its back stack
            // restored.
            this.App.RootFrame.Navigate(_startPage);
        }

        /// <summary>
        /// The visible elements of the page, a line each, then the app bar.
        /// </summary>
        public string Screen()
        {
            _taps.Clear();
            _textBox = null;
            _pivot = null;
            if (_inBackground)
                return "(the app is in the background; return brings it back)\n";
            var lines = new List<string>();
            this.Render(this.Page, true, lines);
            var bar = this.Page.ApplicationBar;
            if (bar != null && bar.IsVisible)
            {
                lines.Add("app bar: " + string.Join("  ", bar.Buttons.Cast<ApplicationBarMenuItem>().Select(b => this.Item(b, b.IsEnabled))));
                lines.Add("menu: " + string.Join("  ", bar.MenuItems.Cast<ApplicationBarMenuItem>().Select(m => this.Item(m, bar.IsMenuEnabled && m.IsEnabled))));
            }
            return string.Join("\n", lines) + "\n";
        }

        /// <summary>
        /// Runs one command. False when the app has closed.
        /// </summary>
        public bool Do(string command)
        {
            var parts = command.Trim().Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            this.Screen();
            double seconds;
            Action tap;
            if (_inBackground && parts[0] != "return")
                Console.WriteLine("the app is in the background");
            else if (parts[0] == "tap" && _taps.TryGetValue(argument, out tap))
                tap();
            else if (parts[0] == "type" && _textBox != null)
                _textBox.Text = argument;
            else if (parts[0] == "swipe" && _pivot != null && _pivot.ItemsSource != null)
            {
                var count = _pivot.ItemsSource.Cast<object>().Count();
                _pivot.SelectedIndex = (_pivot.SelectedIndex + (argument == "back" ? count - 1 : 1)) % count;
            }
            else if (parts[0] == "wait" && double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                DispatcherTimer.Elapse(TimeSpan.FromSeconds(seconds));
            else if (parts[0] == "back")
            {
                // Every back press that the page does not cancel closes the app here, even when
                // pages are in the back stack. On the phone the back key first goes back through
                // those pages and closes the app only from the first one.
                if (this.Page.PressBackKey())
                {
                    this.Service.Close();
                    return false;
                }
            }
            else if (parts[0] == "leave")
            {
                this.Service.Deactivate();
                _inBackground = true;
            }
            else if (parts[0] == "return" && _inBackground)
            {
                _inBackground = false;
                // Return always builds a new App, as a phone does after tombstoning. A phone that
                // kept the app dormant resumes the same instance instead, with its objects still
                // in memory.
                this.Start(true);
            }
            else
                Console.WriteLine("nothing to do for \"" + command + "\"; " + Help);
            return true;
        }

        private string Item(ApplicationBarMenuItem item, bool enabled)
        {
            if (enabled)
                _taps[item.Text] = item.Tap;
            return "[" + item.Text + "]" + (enabled ? "" : " (disabled)");
        }

        private void Render(object node, bool enabled, List<string> lines)
        {
            var element = node as FrameworkElement;
            if (element == null || element.Visibility == Visibility.Collapsed)
                return;
            var control = element as Control;
            enabled = enabled && element.IsHitTestVisible && (control == null || control.IsEnabled);
            var disabled = enabled ? "" : " (disabled)";
            var panel = element as Panel;
            var stackPanel = element as StackPanel;
            var pivot = element as Pivot;
            var items = element as ItemsControl;
            if (element is TextBlock && ((TextBlock)element).Text != "")
                lines.Add(((TextBlock)element).Text);
            else if (element is TextBox)
            {
                lines.Add("box: " + ((TextBox)element).Text + "_" + disabled);
                _textBox = enabled ? (TextBox)element : _textBox;
            }
            else if (element is ButtonBase)
            {
                var button = (ButtonBase)element;
                var radio = button as RadioButton;
                lines.Add((radio == null ? "[" + button.Content + "]" : (radio.IsChecked == true ? "(o) " : "( ) ") + button.Content) + disabled);
                if (enabled)
                    _taps[button.Content + ""] = button.Tap;
                if (enabled && button.Name != null)
                    _taps[button.Name] = button.Tap;
            }
            else if (stackPanel != null && stackPanel.Orientation == Orientation.Horizontal)
            {
                var parts = new List<string>();
                stackPanel.Children.ForEach(child => this.Render(child, enabled, parts));
                lines.Add(string.Join(" ", parts));
            }
            else if (panel != null)
                panel.Children.ForEach(child => this.Render(child, enabled, lines));
            else if (pivot != null)
            {
                lines.Add(pivot.Title + "");
                _pivot = enabled ? pivot : _pivot;
                var item = pivot.ItemsSource == null ? null : pivot.ItemsSource.Cast<object>().ElementAtOrDefault(pivot.SelectedIndex);
                if (item != null)
                {
                    this.Render(Realise(pivot.HeaderTemplate, item), enabled, lines);
                    this.Render(Realise(pivot.ItemTemplate, item), enabled, lines);
                }
            }
            else if (items != null && items.ItemsSource != null)
            {
                foreach (var item in items.ItemsSource)
                    this.Render(Realise(items.ItemTemplate, item), enabled, lines);
            }
            else if (element is ContentControl)
                this.Render(((ContentControl)element).Content, enabled, lines);
        }

        private static FrameworkElement Realise(DataTemplate template, object item)
        {
            var content = (FrameworkElement)template.LoadContent();
            content.DataContext = item;
            return content;
        }
    }

    public static class Program
    {
        public static void Main()
        {
            var phone = new Phone();
            phone.Start();
            var clock = Stopwatch.StartNew();
            while (true)
            {
                Console.Write("\n" + phone.Screen() + "> ");
                var line = Console.ReadLine();
                if (line == null)
                    break;
                // The real time between two inputs passes too.
                DispatcherTimer.Elapse(clock.Elapsed);
                clock.Restart();
                if (!phone.Do(line))
                    break;
            }
        }
    }
}
