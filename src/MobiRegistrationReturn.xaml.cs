/*
 * Page shown after registration. It applies the registration background, opens the terms and
 * privacy page through About.OpenUrl, and sends the user to MainPage from either the login image
 * or the hardware Back key.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Resources;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using System.Runtime.Serialization.Json;
using System.IO.IsolatedStorage;

namespace MobiReader
{
    public partial class MobiRegistrationReturn : PhoneApplicationPage
    {
        public MobiRegistrationReturn()
        {
            InitializeComponent();
            MobiRegistration.setRegistrationBackGround(LayoutRoot);

        }

        private void readButtonSubmit(object sender, RoutedEventArgs e)
        {
          string url = "http://apps.readerhub.example/reguser/termsandprivacy.html";
          About.OpenUrl(url);
           
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling stops the default step back through the navigation journal. MainPage is
            // opened as a new forward navigation instead.
            e.Cancel = true;
            NavigationService.Navigate(new System.Uri("/MainPage.xaml", System.UriKind.Relative));
        }

        private void loginImageTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            NavigationService.Navigate(new System.Uri("/MainPage.xaml", System.UriKind.Relative));
        }

    }
}
