// Stand-in of the Windows Phone 7.1 SDK (System.Windows.Controls of Silverlight for Windows Phone):
// only the members that src/ and its XAML use. See DESIGN.md.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls
{
    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public class Control : FrameworkElement
    {
        public Control()
        {
            this.IsEnabled = true;
        }

        public bool IsEnabled { get; set; }
    }

    public class ContentControl : Control
    {
        private object _content;

        public object Content
        {
            get { return _content; }
            set
            {
                _content = value;
                var element = value as FrameworkElement;
                if (element != null)
                    element.Parent = this;
            }
        }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return new[] { this.Content }.OfType<FrameworkElement>(); }
        }
    }

    public class UserControl : ContentControl
    {
    }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// The host's call: a tap on the button.
        /// </summary>
        public void Tap()
        {
            Application.Raise(this.OnClick);
        }

        protected virtual void OnClick()
        {
            this.Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class Button : ButtonBase
    {
    }

    public class HyperlinkButton : ButtonBase
    {
    }

    /// <summary>
    /// Checking one unchecks the others of its group among its parent's children.
    /// </summary>
    public class RadioButton : ButtonBase
    {
        private bool? _isChecked = false;

        public string GroupName { get; set; }

        public event RoutedEventHandler Checked;

        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                    return;
                _isChecked = value;
                // Setting false or null here raises no event, and the other buttons of the group
                // are cleared through the field, so they raise none either. Silverlight raises
                // Unchecked on each button it unchecks.
                if (value != true)
                    return;
                // Only RadioButtons in the same parent Panel form a group here. In Silverlight,
                // buttons that share a GroupName are grouped across the whole visual root.
                var panel = this.Parent as Panel;
                if (panel != null)
                {
                    foreach (var other in panel.Children.OfType<RadioButton>().Where(r => r != this && r.GroupName == this.GroupName))
                    {
                        other._isChecked = false;
                    }
                }
                this.Checked?.Invoke(this, new RoutedEventArgs());
            }
        }

        protected override void OnClick()
        {
            this.IsChecked = true;
            base.OnClick();
        }
    }

    public class TextBlock : FrameworkElement
    {
        public TextBlock()
        {
            this.Text = "";
        }

        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        public TextBox()
        {
            this.Text = "";
        }

        public string Text { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            this.Children = new List<UIElement>();
        }

        public List<UIElement> Children { get; private set; }

        internal override IEnumerable<FrameworkElement> LogicalChildren
        {
            get { return this.Children.OfType<FrameworkElement>(); }
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class ItemsControl : Control
    {
        public IEnumerable ItemsSource { get; set; }

        public DataTemplate ItemTemplate { get; set; }
    }

    public class ListBox : ItemsControl
    {
    }
}
