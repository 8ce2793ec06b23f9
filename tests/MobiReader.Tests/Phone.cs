using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Marketplace;
using PhoneStandIn;
using Xunit;

// The app's static state (record cache, settings) is shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobiReader.Tests
{
    /// <summary>
    /// Starts the app as example/ does, on a phone with nothing stored, and works typed commands on
    /// the device; the store answers trial unless the test itself sets it to paid.
    /// </summary>
    internal static class Phone
    {
        public static string Run(string commands, bool paid = false, string start = "/MainPage.xaml", Action before = null)
        {
            IsolatedStorageSettings.ApplicationSettings.Clear();
            IsolatedStorageFile.GetUserStoreForApplication().Remove();
            // A new run of the app: the registration prompt has not been shown yet.
            typeof(MainPage).GetField("_mobiRegistrationFlag", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            LicenseInformation.Paid = paid;
            try
            {
                var app = new App();
                before?.Invoke();
                var screen = new StringWriter();
                new Device(app, new StringReader(commands), screen).Run(start);
                return screen.ToString();
            }
            finally
            {
                LicenseInformation.Paid = false;
            }
        }

        public static PhoneApplicationPage Page =>
            (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;

        public static T Named<T>(string name) => (T)Page.FindName(name);

        public static string Stored(string path)
        {
            using var reader = new StreamReader(IsolatedStorageFile.GetUserStoreForApplication().OpenFile(path, FileMode.Open));
            return reader.ReadToEnd();
        }

        /// <summary>Each part appears in the output, after the one before it.</summary>
        public static void InOrder(string output, params string[] parts)
        {
            int at = 0;
            foreach (string part in parts)
            {
                int found = output.IndexOf(part, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "\"" + part + "\" not found after position " + at + " of:\n" + output);
                at = found + part.Length;
            }
        }

        /// <summary>Runs the action with one text of json/title.txt replaced.</summary>
        public static void WithTitle(string from, string to, Action action)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "json", "title.txt");
            string saved = File.ReadAllText(path);
            Assert.Contains(from, saved);
            File.WriteAllText(path, saved.Replace(from, to));
            try
            {
                action();
            }
            finally
            {
                File.WriteAllText(path, saved);
            }
        }
    }
}
