/*
 * Registration page that sets a full-screen background from the title file and lets the user skip.
 * Skipping stores "skip" under the mobiRegistration setting, which the main page then treats as
 * answered.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Media;
using System.Windows.Resources;
 using System.ComponentModel;

namespace MobiReader
{
    public partial class MobiRegistration : INavigatorCallBack
    {
        public MobiRegistration() {
            InitializeComponent();
            setRegistrationBackGround(LayoutRoot);
        }

        public void Navigate()
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
        /// <summary>
        /// Shared with the welcome page; the background uses regColorcode only when regBackColorAct
        /// is exactly the string "True", otherwise white.
        /// </summary>
        public static void setRegistrationBackGround(Grid layoutRoot) {
            var setUp = new Setup();
            setUp.GetColor();
            Title title = MainPage.GetTitleFile();
            Application.Current.Host.Content.FullScreen = true;
            if (title.regBackColorAct == "True")
            {
                Color backColor = MobiThemeUtil.Create(title.regColorcode);
                layoutRoot.Background = new SolidColorBrush(backColor);
                
            }
            else {
                layoutRoot.Background = new SolidColorBrush(Colors.White);
            }
            
        }

        private void skipbuttonSubmit(object sender, RoutedEventArgs e)
        {
            String mobiRegistration = "skip";
            IsolatedStorageSettings.ApplicationSettings["mobiRegistration"] = mobiRegistration;
            // Goes to the main page directly, without the slide transition.
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            e.Cancel = true;
            MainPage.SlideAndNavigate(this, true);
        }
    }
}
