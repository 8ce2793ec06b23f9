/*
 * Store prompt control. Tapping its image or its button opens the Marketplace details page, and
 * its cancel button stops it from taking input. It keeps no state, and each tap creates a new
 * MarketplaceDetailTask.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System.Windows.Resources;


namespace MobiReader
{
    public partial class BuyNowUserControl : UserControl
    {
        public BuyNowUserControl()
        {
            InitializeComponent();
           
        }

        private void Image_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // No ContentIdentifier is set, so the task shows the running app's own store listing.
            MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();
            marketplaceDetailTask.Show();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MarketplaceDetailTask marketplaceDetailTask = new MarketplaceDetailTask();
            marketplaceDetailTask.Show(); 
        }

        private void btncancel_Click(object sender, RoutedEventArgs e)
        {
            // Only hit testing is turned off; the control's visibility is left as it is.
            this.IsHitTestVisible =false;
           

        }
    }
}
