using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Marketplace;

namespace MobiReader
{
    public partial class App : Application
    {
        /// <summary>
        /// Read from the store's licence when the app starts; MainPage and Data limit the trial by it.
        /// </summary>
        public static bool IsTrial { get; private set; }

        public App()
        {
            InitializeComponent();
            RootVisual = new PhoneApplicationFrame();
            IsTrial = new LicenseInformation().IsTrial();
        }
    }
}
