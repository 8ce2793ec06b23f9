/*
 * Tests of the Data page: the HTML it writes for a key to html/<key>.html and prints, the images
 * it copies, and what GetData returns for known and unknown keys. They also cover how next, flicks
 * and back move between keys in paid and trial runs, and how favorites are added, removed, listed
 * and deleted through the confirm dialogs. Every run starts with empty settings and storage, so
 * seeded state comes only from each test's before action.
 */
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using Xunit;

namespace MobiReader.Tests
{
    public class DataTests
    {
        /// <summary>Menu, Apples, Red apples, Gala: Data for key 1.</summary>
        private const string ToGala = "tap Skip\nselect mainMenuListBox 0\nselect subjectListBox 0\nselect categoryListBox 0\nselect nameListBox 0\n";

        [Fact]
        public void Data_WritesTheHeadTheContentAndTheEnd_AndShowsIt()
        {
            string output = Phone.Run(ToGala);

            // Gala is key 1, so its page is stored as html/1.html; the head carries the style
            // built from the default settings.
            string page = Phone.Stored("html/1.html");
            Assert.StartsWith("<html>", page);
            Assert.Contains("font-size:24px;font-family:Arial;color:#1F3A5F;background-image:url(backgroundweb.png);", page);
            Assert.EndsWith("<h2>Gala</h2><p>A sweet, crisp apple with a red and yellow skin.</p><img src=\"feedback.png\"/></body></html>", page);
            // The whole stored page must be printed after the title, followed by the four menu
            // entries of a Data page.
            Phone.InOrder(output, "> select nameListBox 0", "== Data ==", "Gala", page, "menu: home | search | favorite | next");
        }

        [Fact]
        public void Data_CopiesTheImagesNamedInItsText()
        {
            // Starts straight on Data for key 1 with no commands. The before action loads the
            // records and creates an empty html/backgroundweb.png, so the bundled images count as
            // copied. Only feedback.png, named in Gala's text, gets copied, and Icon.png does not.
            Phone.Run("", start: "/Data.xaml?key=1", before: () =>
            {
                MainPage.GetMobiRecords();
                // The bundled images count as copied when the first of them is there.
                var store = IsolatedStorageFile.GetUserStoreForApplication();
                store.CreateDirectory("html");
                store.CreateFile("html/backgroundweb.png").Dispose();
            });

            var stored = IsolatedStorageFile.GetUserStoreForApplication();
            Assert.True(stored.FileExists("html/feedback.png"));
            Assert.False(stored.FileExists("html/Icon.png"));
        }

        [Fact]
        public void GetData_KeyMissingFromItsContentFile_IsNoRecordFound()
        {
            // Key 99 has no entry in its content file and gives the literal text; key 7 is found.
            Assert.Equal("No record Found", Data.GetData(99));
            Assert.Contains("Sugar maple", Data.GetData(7));
        }

        [Fact]
        public void NextAndFlicks_OpenFollowingKeys_BackAndRightFlickStepBack()
        {
            // Paid trace: Gala (key 1), then next gives Granny Smith, and a flick of -500 gives
            // Mutsu. Back returns to Granny Smith, a flick of 500 gives Gala, and another flick of
            // 500 stays on Gala. The final back leaves Data for the Red apples names.
            string output = Phone.Run(ToGala + "menu next\nflick -500\nback\nflick 500\nflick 500\nback", paid: true);

            Phone.InOrder(output,
                "> menu next", "== Data ==", "Granny Smith", "<h2>Granny Smith</h2>",
                "> flick -500", "== Data ==", "Mutsu", "<h2>Mutsu</h2>",
                "> back", "== Data ==", "Granny Smith", "<h2>Granny Smith</h2>",
                "> flick 500", "== Data ==", "Gala", "<h2>Gala</h2>",
                "> flick 500", "== Data ==", "Gala", "<h2>Gala</h2>",
                "> back", "== Name ==", "Red apples");
        }

        [Fact]
        public void Next_AtTheLastKey_SaysSo()
        {
            // Trees, Maples, first name gives Sugar maple, the last key, so next only shows the
            // message and the page stays.
            string output = Phone.Run("tap Skip\nselect mainMenuListBox 1\nselect subjectListBox 1\nselect nameListBox 0\nmenu next", paid: true);

            Phone.InOrder(output, "== Data ==", "Sugar maple", "> menu next", "MessageBox: You are at the last page", "== Data ==", "Sugar maple");
        }

        [Fact]
        public void NextAndFlick_InTrial_ShowTheTrialMessage()
        {
            // In trial both next and a flick show the message and leave Gala on screen.
            string output = Phone.Run(ToGala + "menu next\nflick -500");

            Phone.InOrder(output, "> menu next", "MessageBox: Sorry! Application is in trail mode", "Gala",
                "> flick -500", "MessageBox: Sorry! Application is in trail mode", "Gala");
            Assert.DoesNotContain("Granny Smith", output);
        }

        [Fact]
        public void Favorite_AddsAfterOk_RemovesAfterOk_CancelChangesNothing()
        {
            // Cancel changes nothing, OK toggles: add (cancel, ok), remove (cancel, ok), then add
            // again, leaving only key 1 stored.
            string output = Phone.Run(ToGala + "menu favorite\ncancel\nmenu favorite\nok\nmenu favorite\ncancel\nmenu favorite\nok\nmenu favorite\nok");

            Phone.InOrder(output, "Add Favorite", "> cancel", "Add Favorite", "> ok",
                "Remove Favorite", "> cancel", "Remove Favorite", "> ok", "Add Favorite", "> ok");
            Assert.Equal(new[] { 1 }, Data.GetFavorites().Select(f => f.key));
        }

        [Fact]
        public void MenuFavorite_SaysWhenNone_ElseListsThem_DeleteAllEmptiesThem()
        {
            // With no stored favorites the menu entry only shows a message and stays on MainPage.
            string output = Phone.Run("tap Skip\nmenu favorite");
            Phone.InOrder(output, "> menu favorite", "MessageBox: You do not have any favorites", "== MainPage ==");

            // Seeds one favorite, record 5 (English oak), before the app starts; delete all then
            // empties the list after OK and returns to MainPage.
            output = Phone.Run("tap Skip\nmenu favorite\nselect favoriteListBox 0\nback\nmenu delete all\nok", before: () =>
                IsolatedStorageSettings.ApplicationSettings["favorites"] = new List<MobiRecord> { MainPage.GetMobiRecords()[5] });

            Phone.InOrder(output, "> menu favorite", "== Favorites ==", "favoriteListBox 0: English oak",
                "> select favoriteListBox 0", "== Data ==", "English oak",
                "> back", "== Favorites ==", "> menu delete all", "Delete All Favoritea", "> ok", "== MainPage ==");
            Assert.Empty(Data.GetFavorites());
        }
    }
}
