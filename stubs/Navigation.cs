// Stand-in for the phone: the frame's navigation (System.Windows.Navigation) in the phone's order, with
// its back stack and back key.
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using Microsoft.Phone.Controls;
using PhoneStandIn;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigatingCancelEventArgs : CancelEventArgs { }

    public sealed class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public sealed class JournalEntry
    {
        internal JournalEntry(PhoneApplicationPage page) { Page = page; }
        internal PhoneApplicationPage Page { get; }
    }

    public sealed class NavigationService
    {
        private readonly PhoneApplicationFrame _frame;
        private readonly Stack<JournalEntry> _backStack = new Stack<JournalEntry>();
        private readonly Queue<Action> _pending = new Queue<Action>();
        private bool _busy;

        internal NavigationService(PhoneApplicationFrame frame) { _frame = frame; }

        /// <summary>Set when the back key leaves the last page: the app has ended.</summary>
        internal bool Ended { get; private set; }

        public bool Navigate(Uri source)
        {
            Run(() => Go(source, null));
            return true;
        }

        public bool CanGoBack => _backStack.Count > 0;

        public JournalEntry RemoveBackEntry() => _backStack.Count == 0 ? null : _backStack.Pop();

        /// <summary>OnBackKeyPress and BackKeyPress, then back unless cancelled; the app ends with an empty back stack.</summary>
        internal void BackKey() => Run(() =>
        {
            var page = (PhoneApplicationPage)_frame.Content;
            var e = new CancelEventArgs();
            page.OnBackKeyPress(e);
            page.RaiseBackKeyPress(e);
            if (e.Cancel) return;
            if (_backStack.Count == 0) Ended = true;
            else Go(null, _backStack.Pop());
        });

        /// <summary>Runs the action now, or, while another navigation or handler runs, after it returns.</summary>
        internal void Run(Action action)
        {
            _pending.Enqueue(action);
            if (_busy) return;
            _busy = true;
            try
            {
                while (_pending.Count > 0 && !Ended) _pending.Dequeue()();
            }
            finally
            {
                _pending.Clear();
                _busy = false;
            }
        }

        private void Go(Uri source, JournalEntry back)
        {
            if (_frame.Content is PhoneApplicationPage old)
            {
                var leaving = new NavigatingCancelEventArgs();
                old.OnNavigatingFrom(leaving);
                if (leaving.Cancel) return;
                old.OnNavigatedFrom(new NavigationEventArgs());
                if (back == null) _backStack.Push(new JournalEntry(old));
            }
            var page = back?.Page ?? Create(source);
            _frame.Content = page;
            page.OnNavigatedTo(new NavigationEventArgs());
            foreach (var element in Device.Tree(page, e => true)) (element as FrameworkElement)?.RaiseLoaded();
        }

        /// <summary>"/Name.xaml?a=b" makes the class that Name.xaml names in x:Class; query values are URL-decoded.</summary>
        private PhoneApplicationPage Create(Uri source)
        {
            string[] parts = source.OriginalString.Split('?', 2);
            var assembly = Application.Current.GetType().Assembly;
            var type = assembly.GetType(XamlLoader.ClassOf(assembly, XamlLoader.PathOf(parts[0])), true);
            var page = (PhoneApplicationPage)Activator.CreateInstance(type);
            page.NavigationService = this;
            var query = HttpUtility.ParseQueryString(parts.Length > 1 ? parts[1] : "");
            foreach (string key in query) page.NavigationContext.QueryString[key] = query[key];
            return page;
        }
    }
}
