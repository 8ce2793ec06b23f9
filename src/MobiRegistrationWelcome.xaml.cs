/*
 * Page that shares the registration background, with a button that opens the terms page in the
 * external browser and a tap or back press that returns to the main page.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using System.Windows.Resources;
using Microsoft.Phone.Tasks;
using System.ComponentModel;

namespace MobiReader
{
    public partial class MobiRegistrationWelcome
    {
        
        public MobiRegistrationWelcome()
        {
            InitializeComponent();
            MobiRegistration.setRegistrationBackGround(LayoutRoot);
        }
        private   void readButtonSubmit(object sender, RoutedEventArgs e)
        {
            string url = "http://apps.examplevendor.example/reguser/termsandprivacy.html";
            About.OpenUrl(url);
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Back is cancelled and replaced by a plain forward navigation to the main page,
            // without the slide transition used elsewhere.
            e.Cancel = true;
           NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void loginImageTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

    }
}
