/*
 * Shows one record of the reading content in a web browser control, chosen by the numeric "key" in
 * the query string. Navigating to the page looks the key up in MainPage's record list and waits
 * for the browser's Loaded event. LoadWeb then wraps the record's JSON content in a themed HTML
 * head, writes it to html/<key>.html in isolated storage and points the browser at that file. Next
 * clicks and negative-velocity flicks push the current record onto _stack and step the key up by
 * one. The back key and positive-velocity flicks pop that stack, and favorites live as a
 * MobiRecord list under the "favorites" setting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Text;
using System.Windows.Documents;

namespace MobiReader
{
    public partial class Data : PhoneApplicationPage
    {
        private static readonly string[] Images = new string[0];

        /// <summary>
        /// Highest key that next navigation may reach; PerformNextClick refuses to advance once the
        /// current key is not below it.
        /// </summary>
        private readonly int _max;
        private readonly string _theme;
        private readonly Title _title;
        private String _data;
        /// <summary>
        /// Key of the record to show: set from the query string, incremented by PerformNextClick
        /// and reset from each popped record.
        /// </summary>
        private int _key;

        /// <summary>
        /// Record currently displayed; LoadWeb reads its key, so it must be set before LoadWeb
        /// runs.
        /// </summary>
        MobiRecord _page;

        /// <summary>
        /// Records left behind by next navigation, most recent on top; while it is empty, the back
        /// key leaves the page.
        /// </summary>
        private readonly Stack<MobiRecord> _stack = new Stack<MobiRecord>();

        // Constructor
        public Data()
        {
            InitializeComponent();
            About.SaveFilesToIsoStore();
            About.SaveBinary(Images);
            // Title, theme and max record are read once here and kept for the life of the page
            // instance.
            _title = MainPage.GetTitleFile();
            _theme = MobiThemeUtil.GetTheme();
            _max = MainPage.GetMaxRecord();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            MobiThemeUtil.DecoratePage(textGrid, dataBlock, null, _theme, _title, null);
            String key;
            // Without a "key" parameter _key keeps its current value, which is 0 on a new
            // instance; a non-numeric value makes Convert.ToInt32 throw FormatException.
            if (NavigationContext.QueryString.TryGetValue("key", out key))
            {
                _key = Convert.ToInt32(key);
            }
            ProcessMobiRecords();

        }

        private void ProcessMobiRecords()
        {
            List<MobiRecord> mobiRecords = MainPage.GetMobiRecords();
            // Linear scan; if no record has _key, the title text, _page and the browser hook are
            // all left as they were.
            foreach (MobiRecord record in mobiRecords)
            {
                if (record.key == _key)
                {
                    _page = record;
                    dataBlock.Text = record.name;
                    // Removing before adding keeps a single handler when OnNavigatedTo runs again
                    // on the same instance, so one browser load triggers LoadWeb only once.
                    webBrowser.Loaded -= WebBrowser_OnLoaded;
                    webBrowser.Loaded += WebBrowser_OnLoaded;
                    break;
                }
            }
        }

        /// <summary>
        /// Used for next navigation, where the browser is already loaded, so instead of waiting for
        /// Loaded it plays the slide and loads directly.
        /// </summary>
        private void ProcessMobiRecordsAndLoad()
        {
            List<MobiRecord> mobiRecords = MainPage.GetMobiRecords();
            foreach (MobiRecord record in mobiRecords)
            {
                if (record.key == _key)
                {
                    _page = record;
                    dataBlock.Text = record.name;
                    Slide();
                    LoadWeb();
                    break;
                }
            }
        }

        /// <summary>
        /// Content is split into JSON files of 100 keys each: integer division drops the remainder
        /// and 100 is added, so key 250 gives 2*100+100 = 300, key 99 gives 100 and key 100 gives
        /// 200.
        /// </summary>
        private static int GetDataFileName(int key)
        {
            Debug.WriteLine("key= " + key);
            var quotient = key / 100;
            return quotient*100 + 100;
        }

         public static List<MobiContent> GetDataList(int key)
        {
            var name = GetDataFileName(key);
            Debug.WriteLine("name= " + name);
            // For key 250 this reads "json/300.json".
            string fileName = "json/" + name + ".json";
            var jsonContents = MainPage.GetJsonContents(fileName);
            return MainPage.Json.Deserialize<List<MobiContent>>(jsonContents);
        }

        /// <summary>
        /// Returns the content of the first entry in that file whose key matches; when none
        /// matches, the text "No record Found" is returned and becomes the page body.
        /// </summary>
        public static string GetData(int key)
        {
            var recordList = GetDataList(key);
            foreach (MobiContent record in recordList)
            {
                if (record.key == key)
                {
                    return record.content;
                }
            }
            return "No record Found";
        }


        public static byte[] StrToByteArray(string str)
        {
            // GetBytes on UTF8Encoding writes no byte order mark; Settings also uses this for its
            // preview file.
            var encoding = new UTF8Encoding();
            return encoding.GetBytes(str);
        }

        private void WebBrowser_OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadWeb();

        }


        /// <summary>
        /// Rewrites html/&lt;key&gt;.html on every call, so the current theme (read fresh here, not
        /// from _theme), font size, font face and text colour always apply.
        /// </summary>
        private void LoadWeb()
        {
            var store = IsolatedStorageFile.GetUserStoreForApplication();
            String fileName = _page.key + ".html";
            _data = GetData(_page.key);
            // Runs on the raw record content before the head is added, so only img tags inside the
            // content are scanned.
            processImages(_data);
            var head = HtmlUtil.GetHtmlHead(MobiThemeUtil.GetTheme(), Settings.GetFontSizePixels(), Settings.GetFontFace(), _title.textColor);
            _data = head + _data + HtmlUtil.EndHtml;
            // IsolatedStorageFile.CreateDirectory does not fail when the folder already exists, so
            // this is safe to repeat on each load.
            store.CreateDirectory("html");
            About.SaveToIsoStore("html/" + fileName, StrToByteArray(_data));
            webBrowser.Navigate(new Uri("html/" + fileName, UriKind.Relative));
        }

        /// <summary>
        /// For each ordinal match of &lt;img src=" the text up to the next double quote is taken as
        /// the image name; pos is moved past the opening before searching, so the loop moves
        /// forward through the string. For &lt;img src="a.png"&gt; the name "a.png" is passed as
        /// "html/a.png", the folder the page itself is written to.
        /// </summary>
        private void processImages(String data)
        {
            int pos = 0;
            while((pos = data.IndexOf("<img src=\"", pos, StringComparison.Ordinal))  > -1)
            {
                pos += ("<img src=\"").Length;
                int next = data.IndexOf("\"", pos, StringComparison.Ordinal);
                var imageName = data.Substring(pos, next-pos);
                Debug.WriteLine ("ImageName=" + imageName);
                About.SaveBinary(new[] { "html/" + imageName });
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // With nothing stacked, the back key performs its normal navigation away from the
            // page.
            if (_stack.Count == 0)
            {
                e.Cancel = false;
            }
            else
            {
                _page = _stack.Pop();
                _key = _page.key;
                dataBlock.Text = _page.name;
                // Cancelling keeps the page open and shows the popped record instead, without the
                // slide transition.
                e.Cancel = true;
                LoadWeb();
            }
        }

        private void HomeClick(object sender, EventArgs e)
        {

            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void SearchClick(object sender, EventArgs e)
        {
            // In trial mode search is blocked and only the message is shown.
            if (App.IsTrial)
            {
                MessageBox.Show("Sorry! Application is in trail mode." +
                                "To use this future please buy the applicatiom by tapping buy the application");
            }
            else
            {
                NavigationService.Navigate(new Uri("/Search.xaml", UriKind.Relative));
            }
        }
        
        /// <summary>
        /// A missing "favorites" setting yields a new empty list, which is not stored until
        /// AddFavorite saves it.
        /// </summary>
        public static List<MobiRecord> GetFavorites()
        {
            try
            {
                return (List<MobiRecord>) IsolatedStorageSettings.ApplicationSettings["favorites"];
            }
            catch (KeyNotFoundException)
            {
                return new List<MobiRecord>();
            }
        }

        private void FavoriteClick(object sender, EventArgs e)
        {

            var favorites = GetFavorites();
            // Membership is decided by key, so a favorite toggles off when any stored record has
            // the current key.
            if (favorites.Any(m => m.key == _key))
            {
                RemoveFavorite();
            }
            else AddFavorite();
        }

        private void AddFavorite()
        {
            if (MessageBox.Show("Do you wish to add this page to your favorites?", "Add Favorite",
                                MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                var favorites = GetFavorites();
                favorites.Add(_page);
                IsolatedStorageSettings.ApplicationSettings["favorites"] = favorites;
            }
        }

        private void RemoveFavorite()
        {
            if (MessageBox.Show("Do you wish add remove this page to your favorites?", "Remove Favorite",
                                MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                var favorites = GetFavorites();
                // Returning right after Remove ends the foreach; continuing to iterate a List
                // after changing it would throw InvalidOperationException.
                foreach (var favorite in favorites)
                {
                    if (favorite.key == _key )
                    {
                        favorites.Remove(favorite);
                        IsolatedStorageSettings.ApplicationSettings["favorites"] = favorites;
                        return;
                    }
                }
            }
        }

        private void NextClick(object sender, EventArgs e)
        {
            if (App.IsTrial)
            {
                MessageBox.Show("Sorry! Application is in trail mode." +
                                "To use this future please buy the applicatiom by tapping buy the application");
            }
            else
            {
                PerformNextClick();  
            }
        }

        private void PerformNextClick()
        {
            // Compares the displayed record's key, not _key; with _max 500, key 499 moves to 500
            // and key 500 shows the last-page message.
            if (_page.key < _max)
            {
                _key++;
                // The current record is pushed before loading, so back and a positive flick return
                // to it.
                _stack.Push(_page);
                ProcessMobiRecordsAndLoad();
            }
            else
            {
                MessageBox.Show("You are at the last page");
            }
        }

        public void Slide()
        {
            // Plays the left transition on whatever page the root frame currently shows and stops
            // it once it completes.
            var transitionElement = MainPage.GetTransitionElementLeft();
            var phoneApplicationPage =
                            (PhoneApplicationPage)
                            ((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            ITransition transition = transitionElement.GetTransition(phoneApplicationPage);
            transition.Completed += delegate
            {
                transition.Stop();
            };
            transition.Begin();
        }

        private void OnFlick(object sender, FlickGestureEventArgs e)
        {

            if (App.IsTrial)
            {
                MessageBox.Show("Sorry! Application is in trail mode." +
                                "To use this future please buy the applicatiom by tapping buy the application");
            }
            else
            {
                // Both velocity checks are independent: negative goes to the next record, positive
                // goes back, and zero does nothing.
                if (e.HorizontalVelocity < 0)
                {
                    PerformNextClick();
                    Debug.WriteLine("LoadNextPage(null); ");
                }

                if (e.HorizontalVelocity > 0)
                {
                    // Unlike the back key, a flick with an empty stack stays on the page.
                    if (_stack.Count == 0)
                    {
                        return;
                    }
                    _page = _stack.Pop();
                    _key = _page.key;
                    dataBlock.Text = _page.name;
                    LoadWeb();
                }
            }

        }

    }
}
