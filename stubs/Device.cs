// Stand-in for the phone's device: starts the app at its first page and prints the screen, then takes
// typed commands (tap, select, type, slide, menu, flick, back, ok, cancel) and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace PhoneStandIn
{
    public sealed class Device
    {
        private static Device _current;
        private readonly TextReader _input;
        private readonly TextWriter _output;
        private readonly PhoneApplicationFrame _frame;
        private readonly NavigationService _navigation;

        /// <summary>The app's constructor has made its frame the root visual.</summary>
        public Device(Application app, TextReader input, TextWriter output)
        {
            _input = input;
            _output = output;
            _frame = (PhoneApplicationFrame)app.RootVisual;
            _navigation = _frame.NavigationService;
            _current = this;
        }

        /// <summary>Starts the app at startUri and works the typed lines until the input or the app ends.</summary>
        public void Run(string startUri)
        {
            _navigation.Navigate(new Uri(startUri, UriKind.Relative));
            Print();
            string line;
            while (!_navigation.Ended && (line = _input.ReadLine()) != null)
            {
                _output.WriteLine("> " + line);
                _navigation.Run(() => Do(line.Trim()));
                Print();
            }
            if (_navigation.Ended) _output.WriteLine("The app has ended.");
        }

        internal static void Notice(string text) => _current?._output.WriteLine(text);

        /// <summary>Shows a message box; with OK and Cancel, the next typed line answers ("ok" or else cancel).</summary>
        internal static bool Ask(string caption, string text, bool okCancel)
        {
            Notice("MessageBox: " + (string.IsNullOrEmpty(caption) ? "" : caption + ": ") + text + (okCancel ? " [ok/cancel]" : ""));
            if (!okCancel) return true;
            string answer = _current?._input.ReadLine();
            Notice("> " + answer);
            return answer?.Trim() == "ok";
        }

        /// <summary>The element and those under it, entering only where enter says so.</summary>
        internal static IEnumerable<UIElement> Tree(UIElement element, Func<UIElement, bool> enter)
        {
            if (element == null || !enter(element)) yield break;
            yield return element;
            IEnumerable<UIElement> children = element switch
            {
                Panel panel => panel.Children,
                ContentControl content => new[] { content.Content as UIElement },
                UserControl user => new[] { user.Content },
                _ => Array.Empty<UIElement>()
            };
            foreach (var child in children)
                foreach (var below in Tree(child, enter)) yield return below;
        }

        private PhoneApplicationPage Page => (PhoneApplicationPage)_frame.Content;

        private static bool Shown(UIElement e) => e.Visibility == Visibility.Visible;

        private void Do(string line)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
            switch (words.FirstOrDefault())
            {
                case "tap":
                    Find<UIElement>(rest)?.OnTap();
                    break;
                case "select" when words.Length == 3:
                    Find<ListBox>(words[1])?.SelectedIndex = int.Parse(words[2]);
                    break;
                case "type" when words.Length > 1:
                    Find<TextBox>(words[1])?.Text = words.Length > 2 ? words[2] : "";
                    break;
                case "slide" when words.Length == 3:
                    Find<Slider>(words[1])?.Value = double.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "menu":
                    var item = Page.ApplicationBar?.MenuItems.FirstOrDefault(m => m.Text == rest);
                    if (item == null) Notice("No menu item " + rest);
                    else item.RaiseClick();
                    break;
                case "flick" when words.Length == 2:
                    // Every shown element with a gesture listener gets the flick, whereas the
                    // phone's toolkit raises it for the element under the finger and the elements
                    // containing it.
                    foreach (var element in Tree(Page, Shown).ToList())
                        GestureService.GetGestureListener(element)?.RaiseFlick(double.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "back":
                    _navigation.BackKey();
                    break;
                case "ok":
                case "cancel":
                    Notice("No message box is asking.");
                    break;
                default:
                    Notice("Commands: tap NAME, select NAME INDEX, type NAME TEXT, slide NAME VALUE, menu TEXT, flick VELOCITY, back, ok, cancel");
                    break;
            }
        }

        /// <summary>An element shown and taking input, by x:Name or a button's text; a radio button tapped is checked.</summary>
        private T Find<T>(string name) where T : UIElement
        {
            var shown = Tree(Page, e => Shown(e) && e.IsHitTestVisible).ToList();
            var found = shown.OfType<T>().FirstOrDefault(e =>
                (e as FrameworkElement)?.XName == name || (e as ButtonBase)?.Content as string == name);
            if (found == null)
            {
                Notice("Nothing named " + name + " on this screen.");
                return null;
            }
            // Silverlight's RadioButton checks itself, unchecks its group, and groups buttons
            // without a GroupName by their parent panel. Here Find does the checking, and buttons
            // without a GroupName form one group across the whole screen.
            if (found is RadioButton radio)
            {
                foreach (var other in shown.OfType<RadioButton>().Where(r => r.GroupName == radio.GroupName)) other.IsChecked = false;
                radio.IsChecked = true;
            }
            return found;
        }

        private void Print()
        {
            _output.WriteLine("== " + Page.GetType().Name + " ==");
            foreach (var element in Tree(Page, Shown))
            {
                switch (element)
                {
                    case TextBlock text when !string.IsNullOrEmpty(text.Text):
                        _output.WriteLine(text.Text);
                        break;
                    case TextBox box:
                        _output.WriteLine(box.XName + ": [" + box.Text + "]");
                        break;
                    case ListBox list when list.ItemsSource != null:
                        int index = 0;
                        foreach (var item in list.ItemsSource) _output.WriteLine("  " + list.XName + " " + index++ + ": " + list.Show(item));
                        break;
                    case WebBrowser browser when browser.Text != null:
                        _output.WriteLine(browser.Text);
                        break;
                    case RadioButton radio:
                        _output.WriteLine((radio.IsChecked == true ? "(x) " : "( ) ") + radio.Content);
                        break;
                    case ButtonBase button:
                        _output.WriteLine("[" + button.Content + "]");
                        break;
                    case Slider slider:
                        _output.WriteLine(slider.XName + ": " + slider.Value.ToString(CultureInfo.InvariantCulture));
                        break;
                }
            }
            if (Page.ApplicationBar != null)
                _output.WriteLine("menu: " + string.Join(" | ", Page.ApplicationBar.MenuItems.Select(m => m.Text)));
        }
    }
}
