/*
 * Lets the reader pick a font size on a slider (1 to 3), a font face (Arial or Georgia) and a
 * theme (default or custom), and clear all favorites. Each change is written to application
 * settings at once and re-renders a sample paragraph into html/test.html for the preview browser,
 * through the same HtmlUtil head Data uses. The static getters GetFontSize, GetFontSizePixels and
 * GetFontFace read the stored values with defaults and are also called by Data when it builds
 * pages. On any navigation away, a changed size causes the stored pages html/1.html through
 * html/<max>.html to be deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Diagnostics;
using Microsoft.Phone.Info;

namespace MobiReader
{
    public partial class Settings : PhoneApplicationPage, INavigatorCallBack
    {
        /// <summary>
        /// Static caches shared by all instances, refreshed by the getters and the set methods.
        /// </summary>
        private static string _fontFace;
        private static string _theme;
        private static int _fontSizevalue;
        
        private readonly int _max;
        /// <summary>
        /// The level when the page opened; leaving with another level drops the pages written at it.
        /// </summary>
        private readonly int _fontSizeAtOpen;

        private readonly Title _title;
        /// <summary>
        /// Last slider value, truncated to an int.
        /// </summary>
        private int _chosenFontSize;
        /// <summary>
        /// Sample paragraph rendered in the preview.
        /// </summary>
        private const string Text = "Lorem ipsum dolor sit amet, consectetur adipisicing elit, " +
            "sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud" +
            " exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit" +
            " in voluptate velit esse cillum dolore eu fugiat nulla pariatur. Excepteur sint occaecat cupidatat non proident, " +
            "sunt in culpa qui officia deserunt mollit anim id est laborum.";           

        // Constructor
        public Settings()
        {
            InitializeComponent();
            About.SaveFilesToIsoStore();
            _title = MainPage.GetTitleFile();
            ApplicationTitle.Text = _title.title;
            _max = MainPage.GetMaxRecord();
            _fontSizeAtOpen = GetFontSize();
            // Relies on GetFontSize on the line above having just refreshed _fontSizevalue.
            slider.Value = _fontSizevalue;
            SetSliderText(_fontSizevalue);
            // The return value is not needed; the call refreshes _fontFace, which LoadWeb and
            // SetButtons read.
            GetFontFace();
            _theme = MobiThemeUtil.GetTheme();
            browser.Loaded += WebBrowser_OnLoaded;
            // Must come after _fontFace and _theme are loaded, since SetButtons reads both.
            SetButtons();
        }

        public void Navigate()
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }


        private void SetButtons()
        {
            // Any face other than "Arial" checks Georgia, and any theme other than "default"
            // checks Custom.
            if (_fontFace.Equals("Arial"))
            {
                ArialRadioButton.IsChecked = true;
                GeorgiaRadioButton.IsChecked = false;
            }
            else
            {
                ArialRadioButton.IsChecked = false;
                GeorgiaRadioButton.IsChecked = true;
            }
            if (_theme.Equals("default"))
            {
                DefaultRadioButton.IsChecked = true;
            }
            else
            {
                CustomRadioButton.IsChecked = true;
            }
        }

        private void WebBrowser_OnLoaded(object sender, RoutedEventArgs e)
        {
            LoadWeb();

        }



        /// <summary>
        /// The preview always overwrites html/test.html. The size is read from stored settings, not
        /// from _chosenFontSize.
        /// </summary>
        private void LoadWeb()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                var head = HtmlUtil.GetHtmlHead(_theme, GetFontSizePixels(), _fontFace, _title.textColor);
                Debug.WriteLine(head);
                head += Text;
                head += HtmlUtil.EndHtml;
                store.CreateDirectory("html");
                About.SaveToIsoStore("html/test.html", Data.StrToByteArray(head));
                browser.Navigate(new Uri("html/test.html", UriKind.Relative));
            }
        }

        public static int GetFontSizePixels()
        {
            // Maps level 1 to 20, 2 to 24 and 3 to 28 pixels; any other stored value falls back to
            // 20, so the default level 2 gives 24.
            switch (GetFontSize())
            {
                case 1:
                    return 20;
                case 2:
                    return 24;
                case 3:
                    return 28;
            }
            return 20;
        }

        public static int GetFontSize()
        {
            try
            {
                _fontSizevalue = (int) IsolatedStorageSettings.ApplicationSettings["fontSize"];
            }
            catch (KeyNotFoundException)
            {
                // A missing "fontSize" setting reads as 2 (Medium) and is not written back.
                _fontSizevalue = 2;
            }
            return _fontSizevalue;
        }

        public static string GetFontFace()
        {
            try
            {
               
                    _fontFace = (string)IsolatedStorageSettings.ApplicationSettings["fontFace"];
            }
            catch (KeyNotFoundException)
            {
                _fontFace = "Arial";
            }
            return _fontFace;
        }


        private void setTheme(String themeIn)
        {
            IsolatedStorageSettings.ApplicationSettings["theme"] = themeIn;
            _theme = themeIn;
        }

        private void setFontFace(String fontFaceIn)
        {
            IsolatedStorageSettings.ApplicationSettings["fontFace"] = fontFaceIn;
            _fontFace = fontFaceIn;
        }


        /// <summary>
        /// Values outside 1 to 3 leave the label text unchanged.
        /// </summary>
        private void SetSliderText(int fontSize)
        {
            switch (fontSize)
            {
                case 1:
                    sizeValue.Text = "Small";
                    break;
                case 2:
                    sizeValue.Text = "Medium";
                    break;
                case 3:
                    sizeValue.Text = "Large";
                    break;
            }
        }



        private void SliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            String s = String.Format("Current value: {0}", e.NewValue);
            Debug.WriteLine(s);
            // The cast truncates, so a slider value of 2.7 becomes 2.
            _chosenFontSize = (int) e.NewValue;
            Debug.WriteLine(_chosenFontSize);
            try
            {
                SetSliderText(_chosenFontSize);
                // Storing before LoadWeb is what makes the preview, which reads the stored size,
                // show the new value.
                SetFontSize();
                LoadWeb();
            }
            catch (NullReferenceException)
            {
               
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // The back key is always cancelled here, and MainPage.SlideAndNavigate handles the
            // move away instead.
            e.Cancel = true;
            MainPage.SlideAndNavigate(this, true);
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            Debug.WriteLine("leaving las vegas");
            // OnNavigatingFrom runs on every navigation away, including the ones started by
            // DeleteFavorites and Navigate, not only the back key.
            if (_chosenFontSize != _fontSizeAtOpen)
            {
                IsolatedStorageSettings.ApplicationSettings["fontSize"] = _chosenFontSize;
                var store = IsolatedStorageFile.GetUserStoreForApplication();
                // Checks "html/1.html" through "html/<_max>.html", where Data writes its pages.
                // Missing files are skipped.
                for (int i = 1; i <= _max; i++)
                {
                    String name = "html/" + i + ".html";
                    if(store.FileExists(name) )
                    {
                        store.DeleteFile(name);
                    }
                }
               
            }
        }

        private void SetFontSize()
        {
            IsolatedStorageSettings.ApplicationSettings["fontSize"] = _chosenFontSize;
        }

        private void DeleteFavorites(object sender, RoutedEventArgs e)
        {
            // Replaces the stored favorites with an empty list and then leaves through the same
            // call the back key uses.
            IsolatedStorageSettings.ApplicationSettings["favorites"] = new List<MobiRecord>();
            MainPage.SlideAndNavigate(this, true);
        }

        private void GeorgiaClicked(object sender, RoutedEventArgs e)
        {
            // Stores the face and refreshes the preview; the radio button states are not set here.
            setFontFace("Georgia");
            LoadWeb();

        }

        private void ArialClicked(object sender, RoutedEventArgs e)
        {
            setFontFace("Arial");
            LoadWeb();

        }



        private void DefaultThemeClicked(object sender, RoutedEventArgs e)
        {
            // Stores the theme name in the "theme" setting and re-renders the preview with it.
            setTheme("default");
            LoadWeb();
        }

        private void CustomThemeClicked(object sender, RoutedEventArgs e)
        {
            setTheme("custom");
            LoadWeb();
        }
    }
}
