/*
 * Lists stored favorites and opens a record's data page when one is selected, passing its key in
 * the query string. The list is read once in the constructor. Deleting all, after confirmation,
 * replaces the stored favorites with an empty list and slides back to the main menu through
 * Navigate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.Diagnostics;

namespace MobiReader
{
    public partial class Favorites : INavigatorCallBack
    {
        /// <summary>
        /// The same instance is the list box's ItemsSource, so a selected index maps directly onto
        /// it.
        /// </summary>
        private readonly List<MobiRecord> _favorites;

        public Favorites()
        {
            InitializeComponent();
            Title title = MainPage.GetTitleFile();
            string theme = MobiThemeUtil.GetTheme();
            MobiThemeUtil.DecoratePage(textGrid, dataBlock, favoriteListBox, theme, title, LayoutRoot);
            _favorites = Data.GetFavorites();
            favoriteListBox.ItemsSource = _favorites;
        }


        public void Navigate()
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void SelectFavorite(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = favoriteListBox.SelectedIndex;

            // An index of -1 means nothing is selected.
            if (selectedIndex > -1)
            {
                Debug.WriteLine("Selected " + selectedIndex);
                int key = _favorites.ElementAt(selectedIndex).key;
                NavigationService.Navigate(new Uri("/Data.xaml?key=" + key, UriKind.Relative));
            }
        }

        /// <summary>
        /// The default back step is cancelled, so only the transition's navigation to the menu runs.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            MainPage.SlideAndNavigate(this, true);
        }

        private void DeleteAll()
        {
            // Replaces the settings entry; the bound list keeps its items, and the page then
            // slides back to the main menu.
            IsolatedStorageSettings.ApplicationSettings["favorites"] = new List<MobiRecord>();
            MainPage.SlideAndNavigate(this, true);
        }

        private void DeleteAllClick(object sender, EventArgs e)
        {
            MessageBoxResult m = MessageBox.Show("Do you wish delete all your favorites?",
                                                 "Delete All Favoritea",
                                                 MessageBoxButton.OKCancel);

            // Only OK deletes; any other result leaves the favorites unchanged.
            switch (m)
            {
                case MessageBoxResult.OK:
                    DeleteAll();
                    break;
            }
        }
    }
}
