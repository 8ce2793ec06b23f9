/*
 * Searches every record from MainPage.GetMobiRecords for the typed words and, when some match,
 * hands them to SearchResults.xaml through the app settings. An empty search or one with no match
 * shows a message and stays on this page.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows;
using Microsoft.Phone.Controls;

namespace MobiReader
{
    public partial class Search : PhoneApplicationPage
    {
        public Search()
        {
            InitializeComponent();
            Title title = MainPage.GetTitleFile();
            string theme = MobiThemeUtil.GetTheme();
            MobiThemeUtil.DecoratePage(textGrid, dataBlock, null, theme, title, LayoutRoot);
        }

        /// <summary>
        /// Finds the records whose name or page text holds the words, case ignored, and stores them
        /// under "searchResults" for SearchResults.
        /// </summary>
        private void SearchClick(object sender, RoutedEventArgs e)
        {
            // Trimming makes input of only spaces count as empty.
            string words = searchTextBox.Text.Trim();
            if (words.Length == 0)
            {
                MessageBox.Show("Please type the words to search for");
                return;
            }

            var results = new List<MobiRecord>();
            foreach (MobiRecord record in MainPage.GetMobiRecords())
            {
                // The || stops at a name match, so Data.GetData loads a record's page text only
                // when its name does not match.
                if (record.name.IndexOf(words, StringComparison.OrdinalIgnoreCase) > -1
                    || Data.GetData(record.key).IndexOf(words, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    results.Add(record);
                }
            }

            if (results.Count == 0)
            {
                MessageBox.Show("No records found for \"" + words + "\"");
                return;
            }
            // Each search replaces the previous list stored under this key.
            IsolatedStorageSettings.ApplicationSettings["searchResults"] = results;
            NavigationService.Navigate(new Uri("/SearchResults.xaml", UriKind.Relative));
        }
    }
}
