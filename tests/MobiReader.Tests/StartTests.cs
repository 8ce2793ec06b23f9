/*
 * Tests of what a fresh start shows: the registration prompt on first arrival and whether it shows
 * again, the main menu with its colours from json/title.txt, and the Buy button in trial only.
 * They also check how the default theme follows the phone's background brush, and the registration
 * background colour taken from the title settings. Colours are checked on named elements of the
 * page left on screen after each run.
 */
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Xunit;

namespace MobiReader.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Casts to SolidColorBrush, so an image brush or null makes the assertion fail with an
        /// exception.
        /// </summary>
        private static Color ColorOf(object brush) => ((SolidColorBrush)brush).Color;

        [Fact]
        public void Start_ShowsMainMenuOfEachMainPage_InTitleColours_WithBuyInTrial()
        {
            // Skip closes registration and shows the two main pages as menu rows, the Buy button
            // and four menu entries.
            string output = Phone.Run("tap Skip");

            Phone.InOrder(output, "> tap Skip", "== MainPage ==", "Main Menu",
                "mainMenuListBox 0: Fruits", "mainMenuListBox 1: Trees", "[Buy the application]",
                "menu: about | search | favorite | settings");
            Assert.DoesNotContain("mainMenuListBox 2", output);
            // The banner, the title text and the list take their colours from the title settings;
            // the page background is an image.
            Assert.Equal(Color.FromArgb(255, 0x2E, 0x6D, 0xA4), ColorOf(Phone.Named<Grid>("textGrid").Background));
            Assert.Equal(Colors.White, ColorOf(Phone.Named<TextBlock>("dataBlock").Foreground));
            Assert.Equal(Color.FromArgb(255, 0x1F, 0x3A, 0x5F), ColorOf(Phone.Named<ListBox>("mainMenuListBox").Foreground));
            Assert.IsType<ImageBrush>(Phone.Named<Grid>("LayoutRoot").Background);

            // The back key on the menu leaves the app, whatever the back stack holds.
            Phone.InOrder(Phone.Run("tap Skip\nback"), "> back", "The app has ended.");
        }

        [Fact]
        public void FullVersion_HidesBuyButton()
        {
            string output = Phone.Run("tap Skip", paid: true);

            // Only output after the tap counts, since the registration screen is printed before
            // it.
            Assert.DoesNotContain("[Buy the application]", output.Substring(output.IndexOf("> tap Skip")));
        }

        [Fact]
        public void DefaultTheme_FollowsThePhonesDarkOrLightTheme()
        {
            // The default theme leaves the title and page without the colours set from the title
            // settings.
            Phone.Run("tap Skip", before: () => IsolatedStorageSettings.ApplicationSettings["theme"] = "default");

            // Only the banner follows the phone's theme; the title, list and page keep their XAML values.
            Assert.Equal(Colors.White, ColorOf(Phone.Named<Grid>("textGrid").Background));
            Assert.Null(Phone.Named<TextBlock>("dataBlock").Foreground);
            Assert.Null(Phone.Named<Grid>("LayoutRoot").Background);

            // With the phone's background brush white, the banner turns black, the reverse of the
            // first run.
            Phone.Run("tap Skip", before: () =>
            {
                IsolatedStorageSettings.ApplicationSettings["theme"] = "default";
                Application.Current.Resources["PhoneBackgroundBrush"] = new SolidColorBrush(Colors.White);
            });

            Assert.Equal(Colors.Black, ColorOf(Phone.Named<Grid>("textGrid").Background));
        }

        [Fact]
        public void FirstArrival_OpensRegistration_FullScreenInItsColour_SkipStoresSkip()
        {
            string output = Phone.Run("tap Skip");

            Phone.InOrder(output, "== MobiRegistration ==", "[Skip]", "> tap Skip", "== MainPage ==");
            Assert.Equal("skip", IsolatedStorageSettings.ApplicationSettings["mobiRegistration"]);
            // Registration puts the app into full-screen mode, and that state stays after Skip.
            Assert.True(Application.Current.Host.Content.FullScreen);
        }

        [Fact]
        public void Registration_BackReturnsToMenu_AndIsShownOnceARun()
        {
            // Back on registration reaches the menu; opening Settings and going back must not show
            // registration again in the same run.
            string output = Phone.Run("back\nmenu settings\nback");

            // Splitting on the heading gives exactly one piece after the first, so it was printed
            // once.
            Assert.Single(output.Split("== MobiRegistration ==").Skip(1));
            Assert.IsType<MainPage>(Phone.Page);
            // Back is not an answer, so nothing is stored and the next run asks again.
            Assert.False(IsolatedStorageSettings.ApplicationSettings.ContainsKey("mobiRegistration"));
        }

        [Fact]
        public void Registration_NotShownWhenAnswerStored()
        {
            string output = Phone.Run("", before: () => IsolatedStorageSettings.ApplicationSettings["mobiRegistration"] = "skip");

            Assert.DoesNotContain("MobiRegistration", output);
        }

        [Fact]
        public void RegistrationBackground_IsRegColorcode_ElseWhite()
        {
            // The default title settings give the registration page the background #FFDDEEFF.
            Phone.Run("");
            Assert.Equal(Color.FromArgb(255, 0xDD, 0xEE, 0xFF), ColorOf(Phone.Named<Grid>("LayoutRoot").Background));

            // Removing both registration colour settings leaves the page white.
            Phone.WithTitle(",\n  \"regBackColorAct\": \"True\",\n  \"regColorcode\": \"#FFDDEEFF\"", "", () =>
            {
                Phone.Run("");
                Assert.IsType<MobiRegistration>(Phone.Page);
                Assert.Equal(Colors.White, ColorOf(Phone.Named<Grid>("LayoutRoot").Background));
            });
        }
    }
}
