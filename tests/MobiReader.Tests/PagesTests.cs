/*
 * Tests of the Settings, About, Favorites, Buy and registration pages. Settings changes appear in
 * the preview and in the next Data page, and a changed font size removes pages stored at the old
 * one. The back key on the menu pages returns to MainPage, and About, Buy and registration links
 * go to the browser or the store. Most tests store a skip answer first, so the registration prompt
 * stays out of the way.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System;
using System.Windows;
using System.Windows.Controls;
using Xunit;

namespace MobiReader.Tests
{
    public class PagesTests
    {
        /// <summary>
        /// Stores the skip answer, so a run that starts on the main page does not open registration
        /// first.
        /// </summary>
        private static void Skipped() => IsolatedStorageSettings.ApplicationSettings["mobiRegistration"] = "skip";

        [Fact]
        public void Settings_SizeFontAndTheme_ShowInThePreviewAndTheNextDataPage()
        {
            // The slider starts at 2 (Medium, 24px); 1 gives Small, 20px, and 3 gives Large, 28px,
            // so each step is 4px. Georgia and the default theme follow, and then Conference is
            // opened with the new settings.
            string output = Phone.Run("tap Skip\nmenu settings\nslide slider 1\nslide slider 3\ntap Georgia\ntap default\nback\n"
                                      + "select mainMenuListBox 0\nselect subjectListBox 1\nselect nameListBox 0");

            Phone.InOrder(output, "== Settings ==", "slider: 2", "Medium", "(x) Arial", "(x) custom", "font-size:24px",
                "> slide slider 1", "Small", "font-size:20px;font-family:Arial;color:#1F3A5F",
                "> slide slider 3", "Large", "font-size:28px;font-family:Arial",
                "> tap Georgia", "(x) Georgia", "font-size:28px;font-family:Georgia",
                "> tap default", "(x) default", "font-size:28px;font-family:Georgia;color:#FFFFFF;background-color:#000000;",
                "== Data ==", "Conference");
            // Conference is key 4; its page and the settings preview, test.html, are both written
            // with the chosen size.
            Assert.Contains("font-size:28px;font-family:Georgia;color:#FFFFFF;background-color:#000000;", Phone.Stored("html/4.html"));
            Assert.Contains("font-size:28px", Phone.Stored("html/test.html"));

            // Leaving with another size drops the pages written at the old one.
            Phone.Run("tap Skip\nselect mainMenuListBox 0\nselect subjectListBox 1\nselect nameListBox 0\nmenu home\nmenu settings\nslide slider 3\nback");
            Assert.False(IsolatedStorageFile.GetUserStoreForApplication().FileExists("html/4.html"));
        }

        [Theory]
        [InlineData("/About.xaml")]
        [InlineData("/Favorites.xaml")]
        [InlineData("/Settings.xaml")]
        public void BackKey_SlidesToTheMenu_WithoutTheFramesOwnBackStep(string page)
        {
            // Started on the page itself, the frame's own back step would end the app.
            Phone.Run("back", start: page, before: () => { Skipped(); MainPage.GetMobiRecords(); });
            // The back key, pressed as the only command, must land on MainPage rather than end the
            // app.
            Assert.IsType<MainPage>(Phone.Page);
        }

        [Fact]
        public void Settings_DeleteFavorites_EmptiesThem()
        {
            // The delete favorites button on Settings empties the list and returns to MainPage.
            Phone.Run("menu settings\ntap delete favorites", before: () =>
            {
                Skipped();
                IsolatedStorageSettings.ApplicationSettings["favorites"] = new System.Collections.Generic.List<MobiRecord> { MainPage.GetMobiRecords()[0] };
            });

            Assert.Empty(Data.GetFavorites());
            Assert.IsType<MainPage>(Phone.Page);
        }

        [Fact]
        public void About_ShowsAboutHtml_RegisterWhileUnregistered_LinksOpenTheBrowser()
        {
            // Each image on About opens its link in the browser. After back to the menu, About is
            // opened again and registerNow leads to the registration page.
            string output = Phone.Run("tap Skip\nmenu about\ntap facebookImage\ntap twitterImage\ntap youtubeImage\ntap webSiteImage\nback\n"
                                      + "menu about\ntap registerNow");

            // The About page shows the bundled html/about.html from the output folder and stores
            // an identical copy.
            string about = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "html", "about.html"));
            Assert.Equal(about, Phone.Stored("html/about.html"));
            Phone.InOrder(output, "== About ==", about, "register",
                "Browser: http://www.facebook.com/pages/ExampleVendor/000000000000000",
                "Browser: http://twitter.com/examplevendor", "Browser: http://www.youtube.com/ExampleVendor",
                "Browser: http://examplevendor.example/", "> back", "== MainPage ==",
                "> tap registerNow", "== MobiRegistration ==");

            // With a registered answer stored, About hides the register text.
            Phone.Run("menu about", before: () => IsolatedStorageSettings.ApplicationSettings["mobiRegistration"] = "registered");
            Assert.Equal(Visibility.Collapsed, Phone.Named<TextBlock>("registerNow").Visibility);
        }

        [Fact]
        public void Buy_MenuButtonOpensTheStore_BuyPageAndItsControl()
        {
            // The Buy button on the trial main menu opens the app's store page.
            Phone.InOrder(Phone.Run("tap Skip\ntap Buy the application"), "> tap Buy the application", "Store: this app's page in the Marketplace");

            // On BuyPage img1, buyImage and the control's Buy open the store. Cancel closes the
            // control, so a second Buy finds nothing, and img2 shows the trial message before
            // returning to MainPage.
            string output = Phone.Run("tap img1\ntap buyImage\ntap Buy\ntap Cancel\ntap Buy\ntap img2", start: "/BuyPage.xaml", before: Skipped);

            Phone.InOrder(output, "== BuyPage ==",
                "> tap img1", "Store: this app's page in the Marketplace",
                "> tap buyImage", "Store: this app's page in the Marketplace",
                "> tap Buy", "Store: this app's page in the Marketplace",
                "> tap Cancel", "> tap Buy", "Nothing named Buy on this screen.",
                "> tap img2", "MessageBox: You are using trial version", "== MainPage ==");
        }

        [Theory]
        [InlineData("/MobiRegistrationWelcome.xaml", "http://apps.examplevendor.example/reguser/termsandprivacy.html")]
        [InlineData("/MobiRegistrationReturn.xaml", "http://apps.readerhub.example/reguser/termsandprivacy.html")]
        public void RegistrationWelcomeAndReturn_TermsOpenTheBrowser_ImageAndBackReturnToMenu(string page, string terms)
        {
            // The welcome and return pages open different terms addresses; loginImage returns to
            // the menu.
            string output = Phone.Run("tap Terms and Privacy\ntap loginImage", start: page, before: Skipped);
            Phone.InOrder(output, "> tap Terms and Privacy", "Browser: " + terms, "> tap loginImage", "== MainPage ==");

            // The back key on either page also lands on MainPage.
            Phone.Run("back", start: page, before: Skipped);
            Assert.IsType<MainPage>(Phone.Page);
        }
    }
}
