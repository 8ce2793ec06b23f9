/*
 * Lists a main page's categories, narrowed to a subject when the query has one, and opens
 * Name.xaml for the chosen category. OnNavigatedTo builds and binds the list from the query
 * values; SelectCategory stores the next address in _uri and calls MainPage.SlideAndNavigate, and
 * Navigate goes to whatever _uri holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace MobiReader
{
    public partial class Category : PhoneApplicationPage, INavigatorCallBack
    {
        private readonly string _theme;
        private readonly Title _title;
        private string _mainPage;
        /// <summary>
        /// Null when the menu opened this page directly (recordRows 3).
        /// </summary>
        private string _subject;
        List<MobiRecord> _categoryPageList;
        private Uri _uri;

        public Category()
        {
            InitializeComponent();
            _title = MainPage.GetTitleFile();
            _theme = MobiThemeUtil.GetTheme();
        }

        public void Navigate()
        {
            this.NavigationService.Navigate(_uri);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            MobiThemeUtil.DecoratePage(textGrid, dataBlock, categoryListBox, _theme, _title, LayoutRoot);

            // The frame's content is already this page when OnNavigatedTo runs, so this sets this
            // page visible.
            PhoneApplicationPage page = (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            page.Visibility = Visibility.Visible;

            // Without a mainPage value nothing is bound and the list stays empty.
            if (NavigationContext.QueryString.TryGetValue("mainPage", out _mainPage))
            {
                dataBlock.Text = _mainPage;
                if (NavigationContext.QueryString.TryGetValue("subject", out _subject))
                {
                    _categoryPageList = MobiReader.processCategory(_mainPage, _subject);
                }
                else
                {
                    _categoryPageList = MobiReader.processCategory(_mainPage);
                }
                categoryListBox.ItemsSource = _categoryPageList;
            }
        }

        private void SelectCategory(object sender, SelectionChangedEventArgs e)
        {
            int index = categoryListBox.SelectedIndex;

            // Index -1 means nothing is selected, as after the list's source is replaced, so such
            // events are ignored.
            if (index > -1)
            {
                MobiRecord record = _categoryPageList.ElementAt(index);
                // The subject goes into the address only when this page had one, so Name picks its
                // overload by whether that key is present. For example, mainPage "A B" and
                // category "c&d" give mainPage=A+B&category=c%26d.
                string subject = _subject == null ? "" : "&subject=" + HttpUtility.UrlEncode(_subject);
                _uri = new Uri("/Name.xaml?mainPage=" + HttpUtility.UrlEncode(_mainPage) + subject + "&category=" + HttpUtility.UrlEncode(record.category) + "&categoryDisplay=" + HttpUtility.UrlEncode(record.categoryDisplay), UriKind.Relative);
                MainPage.SlideAndNavigate(this, false);
            }
        }
    }
}
