// Stand-in for the phone: Microsoft.Phone (frame, page, browser, app bar, tasks, store) and the phone
// toolkit (transitions, gestures), with the members the app calls or its XAML sets. It draws nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using PhoneStandIn;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
        public PhoneApplicationFrame() { NavigationService = new NavigationService(this); }

        internal NavigationService NavigationService { get; }
    }

    public class PhoneApplicationPage : Page
    {
        public ApplicationBar ApplicationBar { get; set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;

        protected internal virtual void OnBackKeyPress(CancelEventArgs e) { }

        internal void RaiseBackKeyPress(CancelEventArgs e) => BackKeyPress?.Invoke(this, e);
    }

    /// <summary>Shows the text of the isolated-storage file that it is navigated to.</summary>
    public class WebBrowser : Control
    {
        internal string Text;

        public void Navigate(Uri uri)
        {
            using var reader = new StreamReader(IsolatedStorageFile.GetUserStoreForApplication()
                .OpenFile(uri.OriginalString, FileMode.Open, FileAccess.Read));
            Text = reader.ReadToEnd();
        }
    }

    public interface ITransition
    {
        event EventHandler Completed;
        void Begin();
        void Stop();
    }

    public abstract class TransitionElement
    {
        public ITransition GetTransition(System.Windows.UIElement element) => new Transition();

        /// <summary>Nothing is animated: Begin completes at once.</summary>
        private sealed class Transition : ITransition
        {
            public event EventHandler Completed;
            public void Begin() => Completed?.Invoke(this, EventArgs.Empty);
            public void Stop() { }
        }
    }

    public enum SlideTransitionMode { SlideLeftFadeOut, SlideRightFadeOut }

    public class SlideTransition : TransitionElement
    {
        public SlideTransitionMode Mode { get; set; }
    }

    public class FlickGestureEventArgs : EventArgs
    {
        internal FlickGestureEventArgs(double horizontalVelocity) { HorizontalVelocity = horizontalVelocity; }
        public double HorizontalVelocity { get; }
    }

    public class GestureListener
    {
        public event EventHandler<FlickGestureEventArgs> Flick;

        internal void RaiseFlick(double velocity) => Flick?.Invoke(this, new FlickGestureEventArgs(velocity));
    }

    public static class GestureService
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<System.Windows.UIElement, GestureListener>
            Listeners = new System.Runtime.CompilerServices.ConditionalWeakTable<System.Windows.UIElement, GestureListener>();

        public static void SetGestureListener(System.Windows.UIElement element, GestureListener value) =>
            Listeners.AddOrUpdate(element, value);

        internal static GestureListener GetGestureListener(System.Windows.UIElement element) =>
            Listeners.TryGetValue(element, out var listener) ? listener : null;
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public List<ApplicationBarMenuItem> MenuItems { get; } = new List<ApplicationBarMenuItem>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;

        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
    }
}

namespace Microsoft.Phone.Tasks
{
    /// <summary>Shows on the device that the store page would open; nothing is fetched.</summary>
    public class MarketplaceDetailTask
    {
        public void Show() => Device.Notice("Store: this app's page in the Marketplace");
    }

    /// <summary>Shows on the device the address that the browser would open; nothing is fetched.</summary>
    public class WebBrowserTask
    {
        public Uri Uri { get; set; }
        public void Show() => Device.Notice("Browser: " + Uri);
    }
}

namespace Microsoft.Phone.Marketplace
{
    /// <summary>The store answers trial (unpaid); only a test's own call sets Paid.</summary>
    public class LicenseInformation
    {
        internal static bool Paid;

        public bool IsTrial() => !Paid;
    }
}
