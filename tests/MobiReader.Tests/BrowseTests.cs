/*
 * Tests that drive the app with typed commands and check, through Phone.InOrder, that screens and
 * list rows appear in the expected order. They cover the path from the main menu through Subject,
 * Category and Name lists to a Data page, and how trial mode limits that path. They also cover how
 * the recordRows value in json/title.txt changes which list the main menu opens. Each run starts
 * from empty storage, so the results depend only on the bundled data and the commands given.
 */
using Xunit;

namespace MobiReader.Tests
{
    public class BrowseTests
    {
        [Fact]
        public void Subject_OneCategoryOpensName_SeveralOpenCategory_NameOpensData()
        {
            // Apples (subject 0) has two categories, so it opens Category; Pears (subject 1) opens
            // Name directly. The back between the two taps returns from Pears' names to the
            // subject list.
            string output = Phone.Run("tap Skip\nselect mainMenuListBox 0\nselect subjectListBox 1\nback\n"
                                      + "select subjectListBox 0\nselect categoryListBox 1\nselect nameListBox 1");

            Phone.InOrder(output,
                "== Subject ==", "Fruits", "subjectListBox 0: Apples", "subjectListBox 1: Pears",
                "> select subjectListBox 1", "== Name ==", "Pears", "nameListBox 0: Conference", "nameListBox 1: Williams",
                "> select subjectListBox 0", "== Category ==", "categoryListBox 0: Red apples", "categoryListBox 1: Green apples",
                "> select categoryListBox 1", "== Name ==", "Green apples", "nameListBox 0: Granny Smith", "nameListBox 1: Mutsu",
                "> select nameListBox 1", "== Data ==", "Mutsu", "<h2>Mutsu</h2>");
            // Each list reached here has exactly two rows, so a row at index 2 must never be
            // printed.
            Assert.DoesNotContain("nameListBox 2", output);
            Assert.DoesNotContain("categoryListBox 2", output);
        }

        [Fact]
        public void Trial_OpensOnlyTheFirstMenuEntry()
        {
            string output = Phone.Run("tap Skip\nselect mainMenuListBox 1");
            // In trial only mainMenuListBox 0 opens; index 1 shows the trial message, and the app
            // stays on MainPage.
            Phone.InOrder(output, "> select mainMenuListBox 1", "MessageBox: Sorry! Application is in trail mode", "== MainPage ==");
            Assert.IsType<MainPage>(Phone.Page);

            // The same taps on a paid run open the Trees subject list instead of the message.
            output = Phone.Run("tap Skip\nselect mainMenuListBox 1", paid: true);
            Phone.InOrder(output, "> select mainMenuListBox 1", "== Subject ==", "Trees", "subjectListBox 0: Oaks", "subjectListBox 1: Maples");
        }

        [Fact]
        public void RecordRows2_MenuOpensNameWithEveryRecordOfTheMainPage()
        {
            // With recordRows at 2, the menu skips Subject and Category and lists every name of
            // Fruits, Apples then Pears: five rows, with index 4 opening Williams.
            Phone.WithTitle("\"recordRows\": 4", "\"recordRows\": 2", () =>
            {
                string output = Phone.Run("tap Skip\nselect mainMenuListBox 0\nselect nameListBox 4");

                Phone.InOrder(output, "== Name ==", "Fruits", "nameListBox 0: Gala", "nameListBox 1: Granny Smith",
                    "nameListBox 2: Mutsu", "nameListBox 3: Conference", "nameListBox 4: Williams", "== Data ==", "Williams");
            });
        }

        [Fact]
        public void RecordRows3_MenuOpensCategoriesOfTheMainPage_ThenTheirNames()
        {
            // With recordRows at 3, the menu lists the categories of both subjects (Red apples,
            // Green apples, Pears). Index 1 then lists Green apples' two names, and name 0 opens
            // Granny Smith.
            Phone.WithTitle("\"recordRows\": 4", "\"recordRows\": 3", () =>
            {
                string output = Phone.Run("tap Skip\nselect mainMenuListBox 0\nselect categoryListBox 1\nselect nameListBox 0");

                Phone.InOrder(output, "== Category ==", "Fruits", "categoryListBox 0: Red apples",
                    "categoryListBox 1: Green apples", "categoryListBox 2: Pears",
                    "== Name ==", "Green apples", "nameListBox 0: Granny Smith", "nameListBox 1: Mutsu",
                    "== Data ==", "Granny Smith");
            });
        }
    }
}
