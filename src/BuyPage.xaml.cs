/*
 * Offers two tappable images: one opens the store page through MarketplaceDetailTask, the other
 * shows a trial notice and returns to the main page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;


namespace MobiReader
{
    public partial class BuyPage : PhoneApplicationPage
    {
        public BuyPage()
        {
            InitializeComponent();
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no content identifier set, the task opens this app's own store entry.
            var marketplaceDetailTask = new MarketplaceDetailTask();

            marketplaceDetailTask.Show();
        }

        private void img2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("You are using trial version");
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
    }
}
