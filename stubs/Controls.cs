// Stand-in for the phone: the controls (System.Windows.Controls) with the members the app calls or its
// XAML sets. It draws nothing and lays nothing out.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Brush Foreground { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();

        protected internal virtual void OnNavigatingFrom(NavigatingCancelEventArgs e) { }
        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
    }

    public class Panel : FrameworkElement
    {
        public Brush Background { get; set; }
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class ScrollViewer : ContentControl { }

    public class TextBlock : FrameworkElement
    {
        /// <summary>
        /// Text starts null in this stub, unlike Silverlight, where a TextBlock's Text is empty by
        /// default.
        /// </summary>
        public string Text { get; set; }
        public Brush Foreground { get; set; }
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class RichTextBox : Control { }

    public class Image : FrameworkElement { }

    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        internal override void OnTap() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class Button : ButtonBase { }

    public class RadioButton : ButtonBase
    {
        /// <summary>
        /// Setting IsChecked here leaves the group's other buttons as they are, unlike
        /// Silverlight's RadioButton, which unchecks them.
        /// </summary>
        public bool? IsChecked { get; set; }
        public string GroupName { get; set; }
    }

    public class Slider : Control
    {
        private double _value;
        public event RoutedPropertyChangedEventHandler<double> ValueChanged;

        public double Value
        {
            get => _value;
            // Any value is taken as given, unlike Silverlight's Slider, which keeps Value between
            // Minimum and Maximum.
            set
            {
                if (_value == value) return;
                _value = value;
                ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double>(value));
            }
        }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class ListBox : Control
    {
        private IEnumerable _itemsSource;
        private int _selectedIndex = -1;
        /// <summary>The X of the {Binding X} in the item template: what the screen shows of each item.</summary>
        internal string ItemPath;
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>A new source clears the selection, as on the phone.</summary>
        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set { _itemsSource = value; SelectedIndex = -1; }
        }

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (_selectedIndex == value) return;
                _selectedIndex = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        internal string Show(object item) =>
            ItemPath == null ? item.ToString() : item.GetType().GetProperty(ItemPath)?.GetValue(item)?.ToString();
    }
}
