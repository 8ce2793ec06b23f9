/*
 * Shows search results stored under the searchResults setting and opens a selected record's data
 * page by key; back slides to the search page through Navigate.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
 using System.Diagnostics;
using System.ComponentModel;

namespace MobiReader
{
    public partial class SearchResults : INavigatorCallBack
    {
        private readonly List<MobiRecord> _results;

        public SearchResults()
        {
            InitializeComponent();
            Title title = MainPage.GetTitleFile();

            ApplicationTitle.Text = title.title;
            // Indexing the settings directly throws KeyNotFoundException if no results have been
            // stored yet.
            _results = (List<MobiRecord>) IsolatedStorageSettings.ApplicationSettings["searchResults"];


            resultsListBox.ItemsSource = _results;
        }

        public void Navigate()
        {
            NavigationService.Navigate(new Uri("/Search.xaml", UriKind.Relative));
        }

        private void SelectResult(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = resultsListBox.SelectedIndex;

            // An index of -1 means nothing is selected.
            if (selectedIndex > -1)
            {
                Debug.WriteLine("Selected " + selectedIndex);
                // The index maps onto _results because the same list is the ItemsSource.
                int key = _results.ElementAt(selectedIndex).key;
                NavigationService.Navigate(new Uri("/Data.xaml?key=" + key, UriKind.Relative));
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            Debug.WriteLine("onBackKeyPress");
            e.Cancel = true;
            MainPage.SlideAndNavigate(this, true);
        }
    }
}
