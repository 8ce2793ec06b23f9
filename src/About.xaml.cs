/*
 * Shows an about page whose HTML is served to the embedded browser from isolated storage, plus tap
 * handlers that open external links or the registration page. When the browser control loads, the
 * packaged HTML and image resources are copied into isolated storage under the same relative
 * paths, and only then does the browser navigate to the HTML path. Each copy step checks only
 * whether the first file of its group already exists, so a group is copied as a whole once and
 * skipped afterwards. Back presses and Navigate both lead to the main page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.Diagnostics;
using System.IO;
using System.Windows.Resources;
using Microsoft.Phone.Tasks;
 using System.ComponentModel;

namespace MobiReader
{
    public partial class About : INavigatorCallBack
    {
        /// <summary>
        /// Relative resource paths copied into isolated storage under the same path; the first
        /// entry is also the marker that decides whether the HTML copy runs at all.
        /// </summary>
        private static readonly string[] HtmlFiles = new[] {"html/about.html"};

        /// <summary>
        /// Image resources copied by SaveBinary through the assembly component path; the first
        /// entry is the marker checked for the whole group.
        /// </summary>
        private static readonly string[] ImageFiles = new[] {"html/backgroundweb.png", "html/BRFenrotix.png",
                                                                 "html/Icon.png", "html/feedback.png"};
        public About()
        {
            InitializeComponent();
            Title title = MainPage.GetTitleFile();
            string theme = MobiThemeUtil.GetTheme();
            // Null is passed for the list and layout arguments because this page has neither.
            MobiThemeUtil.DecoratePage(textGrid, dataBlock, null, theme, title, null);
               // Copying is deferred to the browser's Loaded event, and the browser navigates only
               // after the copy finishes.
               webBrowser.Loaded += WebBrowser_OnLoaded;
               string mobiRegistration = MainPage.GetMobiRegistration();

               // No stored registration, or the "skip" value written by the registration page's
               // skip button, shows the register link; any other stored value hides it.
               if (mobiRegistration == null || mobiRegistration.Equals("skip"))
                   registerNow.Visibility = Visibility.Visible;
               else
                   registerNow.Visibility = Visibility.Collapsed;
           
        }


        public void Navigate()
        {
            NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }


        /// <summary>
        /// Cancels the default back step and runs the right-slide transition instead, whose
        /// completion calls Navigate to reach the main page.
        /// </summary>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            e.Cancel = true;
            MainPage.SlideAndNavigate(this, true);
        }

        private void WebBrowser_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Runs before navigating because the relative URI is looked up in isolated storage, so
            // the files must already be there.
            SaveFilesToIsoStore();
            webBrowser.Navigate(new Uri("html/about.html", UriKind.Relative));
        }

        public static void SaveFilesToIsoStore()
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();

            // Only the first HTML path is checked; if it exists, no HTML file is copied.
            if (!isoStore.FileExists(HtmlFiles[0]))
            {
                foreach (string file in HtmlFiles)
                {
                    StreamResourceInfo fileResource = Application.GetResourceStream(new Uri(file, UriKind.Relative));
                    using (BinaryReader reader = new BinaryReader(fileResource.Stream))
                    {
                        // Reads the whole resource in one call; the length is cast to int.
                        byte[] data = reader.ReadBytes((int) fileResource.Stream.Length);
                        SaveToIsoStore(file, data);
                    }
                }
            }

            // Runs on every call; SaveBinary itself decides whether any image is copied.
            SaveBinary(ImageFiles);
        }

        public static void SaveBinary(string[] imageFiles)
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication();

            // An empty array does nothing; otherwise, if the first image is missing, every image
            // is written with FileMode.Create, which truncates an existing file of the same name.
            if (imageFiles.Length > 0 && !isoStore.FileExists(imageFiles[0]))
            {
                foreach (string imageFile in imageFiles)
                {
                    System.Diagnostics.Debug.WriteLine(imageFile);
                    using (var outputFile = (isoStore.OpenFile(imageFile, FileMode.Create)))
                    {
                        // Unlike the HTML copy, the resource is addressed through the assembly's
                        // component prefix.
                        StreamResourceInfo sr =
                            Application.GetResourceStream(new Uri("MobiReader;component/" + imageFile,
                                                                  UriKind.Relative));
                        using (BinaryReader inputFile = new BinaryReader(sr.Stream))
                        {
                            using (var binaryWriter = new BinaryWriter(outputFile))
                            {
                                // Copies one byte at a time until the source position reaches its
                                // length.
                                while (sr.Stream.Position < sr.Stream.Length)
                                {
                                    binaryWriter.Write(inputFile.ReadByte());
                                }
                            }
                        }
                        sr.Stream.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Writes data to a slash-separated path, first creating each directory level; for
        /// "html/about.html" the loop creates "html" and the last part is the file name.
        /// </summary>
        public static void SaveToIsoStore(string fileName, byte[] data)
        {
            string dirName = String.Empty;

            char[] p = "/".ToCharArray();
            string[] parts = fileName.Split(p);

            using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
            {
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    dirName = System.IO.Path.Combine(dirName, parts[i]);
                    isoStore.CreateDirectory(dirName);
                }

                // An existing file is deleted first; a failed delete is ignored and the create
                // below still runs.
                if (isoStore.FileExists(fileName))
                {
                    try
                    {
                        isoStore.DeleteFile(fileName);
                    }
                    catch (IsolatedStorageException)
                    {
                    }
                }

                // Any write failure is swallowed, so callers get no signal that the file was not
                // saved.
                try
                {
                    using (BinaryWriter writer = new BinaryWriter(isoStore.CreateFile(fileName)))
                    {
                        writer.Write(data);
                        writer.Close();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// EscapeUriString percent-encodes characters such as spaces; the single-argument Uri
        /// constructor then needs an absolute address, so a relative string throws here before the
        /// browser task opens.
        /// </summary>
        public static void OpenUrl(string url)
        {
            WebBrowserTask wb = new WebBrowserTask();
            Uri u = new Uri(Uri.EscapeUriString(url));
            wb.Uri = u;
            wb.Show();
        
        }
        /// <summary>
        /// Each tap handler passes a fixed external address to OpenUrl.
        /// </summary>
        private void FaceBookTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            OpenUrl("http://www.facebook.com/pages/ExampleVendor/000000000000000");
            
        }

        private void TwittterTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            OpenUrl("http://twitter.com/examplevendor");
            
        }

        private void YoutubeTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            OpenUrl("http://www.youtube.com/ExampleVendor");
            
        }

        private void MobiTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            OpenUrl("http://examplevendor.example");
            
        }

        private void RegisterTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Navigates directly, without the slide transition used for back.
            NavigationService.Navigate(new Uri("/MobiRegistration.xaml", UriKind.Relative));
        }
    }
}
