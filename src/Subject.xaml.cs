/*
 * Page that lists one row per subject of the mainPage passed in its query string. Picking a
 * subject stores a target URI and hands the page to MainPage.SlideAndNavigate, which later calls
 * back Navigate. A subject with exactly one category goes straight to the Name page; any other
 * subject goes to the Category page. Title and theme are read once, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace MobiReader
{
    public partial class Subject : PhoneApplicationPage, INavigatorCallBack
    {

        private readonly string _theme;
        private readonly Title _title;
        private string _mainPage;
        private string _subject;
        List<MobiRecord> _subjectPageList;
        private Uri _uri;

        public Subject()
        {
            InitializeComponent();
            _title = MainPage.GetTitleFile();
            _theme = MobiThemeUtil.GetTheme();
            Debug.WriteLine("SUBJECT");
        }

        public void Navigate()
        {
            this.NavigationService.Navigate(_uri);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            MobiThemeUtil.DecoratePage(textGrid, dataBlock, subjectListBox, _theme, _title, LayoutRoot);

            // Forces whichever page the root frame currently hosts to be visible.
            PhoneApplicationPage page = (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            page.Visibility = Visibility.Visible; 

            string value;
            // Without a mainPage parameter, the header text and the list are left unfilled.
            if (NavigationContext.QueryString.TryGetValue("mainPage", out value))
            {
                _mainPage = value;
                dataBlock.Text = _mainPage;
                ProcessMobiRecords();
            }
        }

        private void ProcessMobiRecords()
        {
            _subjectPageList = MobiReader.processSubject(_mainPage);
            subjectListBox.ItemsSource = _subjectPageList;
        }

        private void SelectSubject(object sender, SelectionChangedEventArgs e)
        {
            int index = subjectListBox.SelectedIndex;

            // SelectedIndex is -1 when the selection is cleared. A valid index matches
            // _subjectPageList because that list is the ItemsSource.
            if (index > -1)
            {
                Debug.WriteLine("Selected " + index);
                Debug.WriteLine("mainPage " + _mainPage);
                _subject = _subjectPageList.ElementAt(index).subject;

                List<MobiRecord> categoryPageList = MobiReader.processCategory(_mainPage, _subject);

                // Example: if every record of the chosen subject has the same category, the
                // Category page would show a single row, so it is skipped and that category goes
                // into the Name URI. Zero or several categories go to the Category page.
                if (categoryPageList.Count == 1)
                {
                    string category = categoryPageList.ElementAt(0).category;
                    string categoryDisplay = categoryPageList.ElementAt(0).categoryDisplay;

                    // Each value is URL-encoded so that spaces or '&' in a value don't break the
                    // query string.
                    _uri = new Uri("/Name.xaml?mainPage=" + HttpUtility.UrlEncode(_mainPage) + "&subject=" + HttpUtility.UrlEncode(_subject) + "&category=" + HttpUtility.UrlEncode(category) + "&categoryDisplay=" + HttpUtility.UrlEncode(categoryDisplay), UriKind.Relative);

                    // Navigation is deferred: SlideAndNavigate receives this page and later calls back
                    // Navigate(), which uses the _uri stored just above.
                    MainPage.SlideAndNavigate(this, false);
                }
                else
                {
                    _uri = new Uri("/Category.xaml?mainPage=" + HttpUtility.UrlEncode(_mainPage) + "&subject=" + HttpUtility.UrlEncode(_subject), UriKind.Relative);

                    MainPage.SlideAndNavigate(this, false);
                }

            }


        }

    }
}
