/*
 * Shows the main menu built from a packaged JSON record list and routes the user to the other
 * pages. Records are read once into a static cache shared with other pages, and the menu keeps the
 * first record for each distinct mainPage value, in file order. Each forward move stores its
 * target in _uri and then calls SlideAndNavigate, whose transition completion calls Navigate, so
 * _uri must be set before the slide starts. In trial mode search and every menu entry after the
 * first show a message instead of opening. On arrival with no stored registration value the page
 * sends the user to registration once per process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Resources;
using System.IO;
using Microsoft.Phone.Info;
using System.IO.IsolatedStorage;
using System.Diagnostics;
using Microsoft.Phone.Tasks;
using System.Runtime.Serialization.Json;
using System.ComponentModel;
using System.Web;


namespace MobiReader
{
    public partial class MainPage : INavigatorCallBack
    {
        /// <summary>
        /// Static, so the registration redirect happens at most once per process even if the page
        /// is recreated.
        /// </summary>
        private static bool _mobiRegistrationFlag;
        /// <summary>
        /// Filled by GetMobiRecords on first use; GetMaxRecord throws NullReferenceException if
        /// called before that.
        /// </summary>
        private static List<MobiRecord> _mobiRecordList;
        /// <summary>
        /// Static and built once, so later MainPage instances reuse the same menu entries.
        /// </summary>
        private static List<MobiRecord> _mainPageList;
        private readonly string _theme;
        private readonly Title _title;
        /// <summary>
        /// Target of the pending slide; read by Navigate when the transition completes.
        /// </summary>
        private Uri _uri;
        // Constructor
        public MainPage()
        {
            InitializeComponent();
            _title = GetTitleFile();
           _theme = MobiThemeUtil.GetTheme();
            dataBlock.Text = "Main Menu";
            ProcessMobiRecords();
        }

        public void Navigate()
        {
            NavigationService.Navigate(_uri);
        }

        public static int GetMaxRecord()
        {
            return _mobiRecordList.Count;
        }

        /// <summary>
        /// Returns null only when the key was never stored; "skip" or any other stored string is
        /// returned as is.
        /// </summary>
        public static string GetMobiRegistration()
        {
            try
            {
                string mobiRegistration =
                    (string)IsolatedStorageSettings.ApplicationSettings["mobiRegistration"];
                return mobiRegistration;
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }

        private void ProcessMobiRecords()
        {
            GetMobiRecords();

            // Deduplicates by mainPage: for records with mainPage values A, A, B the menu shows
            // the first A record and the B record.
            if (_mainPageList == null)
            {
                _mainPageList = new List<MobiRecord>();
                var pages = new List<string>();
                foreach (MobiRecord mobi in _mobiRecordList)
                {
                    if (!pages.Contains(mobi.mainPage))
                    {
                        pages.Add(mobi.mainPage);
                        _mainPageList.Add(mobi);
                    }
                }
            }

            mainMenuListBox.ItemsSource = _mainPageList;
        }

        /// <summary>
        /// Reads a packaged resource at a relative path into one string; StreamReader decodes it as
        /// UTF-8 by default.
        /// </summary>
        public static string GetJsonContents(string uri)
        {
            var relativeUri = new Uri(uri, UriKind.Relative);
            StreamResourceInfo info = Application.GetResourceStream(relativeUri);
            var sr = new StreamReader(info.Stream);
            string jsonString = sr.ReadToEnd();
            sr.Close();
            return jsonString;
        }

        /// <summary>
        /// Converts between objects and UTF-8 JSON text with DataContractJsonSerializer, for
        /// data-contract types such as MobiContent.
        /// </summary>
        public static class Json
        {
            public static string Serialize(object obj)
            {
                var stream = new MemoryStream();
                // Uses the runtime type of obj, not a static type parameter.
                var serializer = new DataContractJsonSerializer(obj.GetType());
                serializer.WriteObject(stream, obj);
                byte[] json = stream.ToArray();
                stream.Close();
                return Encoding.UTF8.GetString(json, 0, json.Length);
            }

            public static T Deserialize<T>(string json)
            {
                var stream = new MemoryStream(Encoding.UTF8.GetBytes(json));
                var serializer = new DataContractJsonSerializer(typeof (T));
                var result = (T) serializer.ReadObject(stream);
                stream.Close();
                return result;
            }
        }

        /// <summary>
        /// The first call parses json/data.json; later calls return the same list instance.
        /// </summary>
        public static List<MobiRecord> GetMobiRecords()
        {
            if (_mobiRecordList == null)
            {
                string jsonString = GetJsonContents("json/data.json");
                _mobiRecordList = Json.Deserialize<List<MobiRecord>>(jsonString);
            }
            return _mobiRecordList;
        }

        /// <summary>
        /// Unlike the record list, the title is parsed again on each call, and several page
        /// constructors call it.
        /// </summary>
        public static Title GetTitleFile()
        {
            string jsonString = GetJsonContents("json/title.txt");
            Title title = Json.Deserialize<Title>(jsonString);
            Debug.WriteLine(title);
            return title;
        }

        private void AboutClick(object sender, EventArgs e)
        {
            _uri = new Uri("/About.xaml", UriKind.Relative);
            SlideAndNavigate(this, false);
        }

        private void SearchClick(object sender, EventArgs e)
        {
            if (App.IsTrial)
            {
                MessageBox.Show("Sorry! Application is in trail mode.To use this future please buy the applicatiom by tapping buy the application");             
            }
            else
            {
                _uri = new Uri("/Search.xaml", UriKind.Relative);
                SlideAndNavigate(this, false);
            }
        }

        private void FavoriteClick(object sender, EventArgs e)
        {
            List<MobiRecord> favorites = Data.GetFavorites();
            if (favorites.Count == 0)
            {
                MessageBox.Show("You do not have any favorites");
            }
            else
            {
                _uri = new Uri("/Favorites.xaml", UriKind.Relative);
                SlideAndNavigate(this, false);
            }
        }

        private void SelectMainMenu(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = mainMenuListBox.SelectedIndex;

            if (selectedIndex > -1)
            {
                string mainPage = _mainPageList.ElementAt(selectedIndex).mainPage;

                // In trial mode only the first entry (index 0) opens; others show the message.
                if (App.IsTrial)
                {
                    
                        if (selectedIndex > 0)
                        {

                            MessageBox.Show("Sorry! Application is in trail mode.To use this future please buy the applicatiom by tapping Buy The Application");
                            
                        }
                        else
                        {
                            // recordRows picks the next level: 2 opens Name, 3 opens Category, any
                            // other value opens Subject; mainPage is URL-encoded so spaces or
                            // ampersands survive the query string.
                            if (_title.recordRows == 2)
                            {
                                _uri =
                                    new Uri("/Name.xaml?mainPage="
                                            + HttpUtility.UrlEncode(mainPage), UriKind.Relative);
                                SlideAndNavigate(this, false);
                            }
                            else if (_title.recordRows == 3)
                            {
                                _uri =
                                    new Uri("/Category.xaml?mainPage="
                                            + HttpUtility.UrlEncode(mainPage), UriKind.Relative);

                                SlideAndNavigate(this, false);
                            }
                            else
                            {
                                _uri =
                                    new Uri("/Subject.xaml?mainPage="
                                            + HttpUtility.UrlEncode(mainPage), UriKind.Relative);
                                SlideAndNavigate(this, false);
                            }
                        }
                }
                else
                {
                    // Same recordRows routing as the trial branch, without the index limit.
                    if (_title.recordRows == 2)
                    {
                        _uri =
                            new Uri("/Name.xaml?mainPage="
                                    + HttpUtility.UrlEncode(mainPage), UriKind.Relative);
                        SlideAndNavigate(this, false);
                    }
                    else if (_title.recordRows == 3)
                    {
                        _uri =
                            new Uri("/Category.xaml?mainPage="
                                    + HttpUtility.UrlEncode(mainPage), UriKind.Relative);
                        
                        SlideAndNavigate(this, false);
                    }
                    else
                    {
                        _uri =
                            new Uri("/Subject.xaml?mainPage="
                                    + HttpUtility.UrlEncode(mainPage), UriKind.Relative);
                        SlideAndNavigate(this, false);
                    }
                }
            }
        }

        private void SettingsClick(object sender, EventArgs e)
        {
            _uri = new Uri("/Settings.xaml", UriKind.Relative);
            SlideAndNavigate(this, false);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

            // Runs on every arrival; the page is made visible because SlideAndNavigate collapses
            // it before leaving, and resetting the selection lets the same entry raise
            // SelectionChanged again.
            MobiThemeUtil.DecoratePage(textGrid, dataBlock, mainMenuListBox, _theme, _title, LayoutRoot);
            var currentPage = ((PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content);
            currentPage.Visibility = Visibility.Visible;
            mainMenuListBox.SelectedIndex = -1;

            // A stored "skip" counts as answered, so only a missing value triggers registration.
            if (!_mobiRegistrationFlag && GetMobiRegistration() == null)
            {
                _mobiRegistrationFlag = true;
                NavigationService.Navigate(new Uri("/MobiRegistration.xaml", UriKind.Relative));
            }
           
        }

        /// <summary>
        /// The left slide is used for forward moves and the right slide for back, as chosen in
        /// SlideAndNavigate.
        /// </summary>
        public static TransitionElement GetTransitionElementLeft()
        {
            return new SlideTransition { Mode = SlideTransitionMode.SlideLeftFadeOut };
        }

        public static TransitionElement GetTransitionElementRight()
        {

            return new SlideTransition { Mode = SlideTransitionMode.SlideRightFadeOut };
        }

        /// <summary>
        /// Plays a slide-out on the frame's current page; on completion it stops the transition,
        /// collapses the page and calls cb.Navigate, which performs the real navigation. isBack
        /// true picks the right slide, false the left.
        /// </summary>
        public static void SlideAndNavigate(INavigatorCallBack cb, bool isBack)
        {
            TransitionElement transitionElement;
            if (isBack)
                transitionElement = GetTransitionElementRight();
            else
                transitionElement = GetTransitionElementLeft();
            PhoneApplicationPage phoneApplicationPage =
                ((PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content);
            ITransition transition = transitionElement.GetTransition(phoneApplicationPage);
            // The handler is attached before Begin and captures the transition, page and callback.
            transition.Completed += delegate
                {
                    transition.Stop();
                    phoneApplicationPage.Visibility = Visibility.Collapsed;
                    cb.Navigate();
                };
            transition.Begin();
        }
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The buy button is shown only in trial mode.
            if (App.IsTrial)
            {
                btnBuy.Visibility = Visibility.Visible;
            }
            else
            {
                btnBuy.Visibility = Visibility.Collapsed;
            }

            
        }

        private void btnBuy_Click(object sender, RoutedEventArgs e)
        {
            var marketplaceDetailTask = new MarketplaceDetailTask();

            marketplaceDetailTask.Show();
            
        }

        private void PhoneApplicationPage_BackKeyPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Drops every back-stack entry so back leaves the app instead of returning to an
            // earlier page.
            while (NavigationService.CanGoBack) NavigationService.RemoveBackEntry();
            
        }

        
    }


}
