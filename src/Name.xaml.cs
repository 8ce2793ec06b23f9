/*
 * Lists the records of a main page, of one category in it, or of a category within a subject, and
 * opens Data.xaml for the chosen record. OnNavigatedTo picks the MobiReader method by which query
 * keys are present and binds its list. SelectName stores the Data address in _uri and calls
 * MainPage.SlideAndNavigate, and Navigate goes to whatever _uri holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace MobiReader
{
    public partial class Name : PhoneApplicationPage, INavigatorCallBack
    {
        private readonly string _theme;
        private readonly Title _title;
        List<MobiRecord> _namePageList;
        private Uri _uri;

        public Name()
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
            MobiThemeUtil.DecoratePage(textGrid, dataBlock, nameListBox, _theme, _title, LayoutRoot);

            // The frame's content is already this page when OnNavigatedTo runs, so this sets this
            // page visible.
            PhoneApplicationPage page = (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;
            page.Visibility = Visibility.Visible;

            IDictionary<string, string> query = NavigationContext.QueryString;
            string mainPage, subject, category, categoryDisplay;
            // With no mainPage value, the title and the list are left unset.
            if (query.TryGetValue("mainPage", out mainPage))
            {
                // The category's display text is the title when a category was chosen.
                dataBlock.Text = query.TryGetValue("categoryDisplay", out categoryDisplay) ? categoryDisplay : mainPage;

                // recordRows 2 sends the main page alone; Category sends its category, and Subject
                // or Category the subject when there is one.
                if (!query.TryGetValue("category", out category))
                {
                    _namePageList = MobiReader.processNameTwoRows(mainPage);
                }
                else if (query.TryGetValue("subject", out subject))
                {
                    // A subject counts only together with a category: with mainPage and subject
                    // but no category, the two-rows list above is built.
                    _namePageList = MobiReader.processName(mainPage, subject, category);
                }
                else
                {
                    _namePageList = MobiReader.processName(mainPage, category);
                }
                nameListBox.ItemsSource = _namePageList;
            }
        }

        private void SelectName(object sender, SelectionChangedEventArgs e)
        {
            int index = nameListBox.SelectedIndex;

            // A cleared selection (-1), as when ItemsSource is replaced, is ignored.
            if (index > -1)
            {
                // Data gets the chosen record's key as its only query value.
                _uri = new Uri("/Data.xaml?key=" + _namePageList.ElementAt(index).key, UriKind.Relative);
                MainPage.SlideAndNavigate(this, false);
            }
        }
    }
}
