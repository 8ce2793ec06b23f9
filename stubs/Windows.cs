// Stand-in for the phone: Silverlight's core types (System.Windows and its Media, Input, Resources and
// Interop parts) with the members the app calls or its XAML sets. It draws nothing and lays nothing out.
using System.Collections.Generic;
using System.IO;
using System.Windows.Interop;
using System.Windows.Resources;
using PhoneStandIn;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T newValue) { NewValue = newValue; }
        public T NewValue { get; }
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);

    public class UIElement
    {
        public Visibility Visibility { get; set; }
        public bool IsHitTestVisible { get; set; } = true;
        public event EventHandler<Input.GestureEventArgs> Tap;
        public event Input.MouseButtonEventHandler MouseLeftButtonDown;

        internal virtual void OnTap()
        {
            MouseLeftButtonDown?.Invoke(this, new Input.MouseButtonEventArgs());
            Tap?.Invoke(this, new Input.GestureEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        internal string XName;
        /// <summary>The x:Names of the XAML this element was loaded from, when it is a root.</summary>
        internal Dictionary<string, object> Names;
        public event RoutedEventHandler Loaded;

        /// <summary>
        /// Only an element loaded as a XAML root finds names, and any other element gives null,
        /// unlike Silverlight, where FindName searches the name scope the element belongs to.
        /// </summary>
        public object FindName(string name) => Names != null && Names.TryGetValue(name, out var e) ? e : null;

        internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
    }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2 }

    /// <summary>Shows its text on the device; with OKCancel the device's next line answers.</summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) =>
            Show(messageBoxText, "", MessageBoxButton.OK);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) =>
            Device.Ask(caption, messageBoxText, button == MessageBoxButton.OKCancel)
                ? MessageBoxResult.OK : MessageBoxResult.Cancel;
    }

    public class ResourceDictionary
    {
        private readonly Dictionary<object, object> _items = new Dictionary<object, object>();

        /// <summary>A missing key reads null.</summary>
        public object this[object key]
        {
            get => _items.TryGetValue(key, out var value) ? value : null;
            set => _items[key] = value;
        }
    }

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public SilverlightHost Host { get; } = new SilverlightHost();

        /// <summary>The file of that path in the app's output folder; null when there is none.</summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = Path.Combine(AppContext.BaseDirectory, XamlLoader.PathOf(uriResource.OriginalString));
            return File.Exists(path) ? new StreamResourceInfo(File.OpenRead(path)) : null;
        }

        public static void LoadComponent(object component, Uri resourceLocator) =>
            XamlLoader.Load(component, resourceLocator);
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream) { Stream = stream; }
        public Stream Stream { get; }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Content Content { get; } = new Content();
    }

    public class Content
    {
        public bool FullScreen { get; set; }
    }
}

namespace System.Windows.Media
{
    public readonly record struct Color(byte A, byte R, byte G, byte B)
    {
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color(a, r, g, b);
    }

    public static class Colors
    {
        public static Color Black => Color.FromArgb(255, 0, 0, 0);
        public static Color White => Color.FromArgb(255, 255, 255, 255);
    }

    public abstract class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        /// <summary>
        /// Color can only be set through the constructor here, whereas Silverlight's
        /// SolidColorBrush also lets it be changed later.
        /// </summary>
        public Color Color { get; }
    }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
    }

    public abstract class ImageSource { }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : Media.ImageSource
    {
        /// <summary>
        /// The address is ignored and no image is loaded, unlike Silverlight's BitmapImage, which
        /// loads the image from that address.
        /// </summary>
        public BitmapImage(Uri uriSource) { }
    }
}

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs { }

    public class MouseButtonEventArgs : RoutedEventArgs { }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

// Namespaces that the app names only in using lines.
namespace System.Windows.Documents { public class Run { } }
namespace System.Windows.Ink { public class Stroke { } }
namespace System.Windows.Media.Animation { public class Storyboard { } }
namespace System.Windows.Threading { public class DispatcherTimer { } }
namespace Microsoft.Phone.Info { public static class DeviceStatus { } }

namespace System.IO.IsolatedStorage
{
    /// <summary>Kept in memory for the run; a missing key throws KeyNotFoundException, as on the phone.</summary>
    public sealed class IsolatedStorageSettings : Dictionary<string, object>
    {
        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();
    }
}
