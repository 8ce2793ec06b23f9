/*
 * Tests of Search: a paid run finds records by name or by page text and stores the results in
 * settings. It opens a result's Data page, and back returns to Search. An empty query or one
 * without matches only shows a message, and in trial both menu entries to Search show the trial
 * message instead.
 */
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using Xunit;

namespace MobiReader.Tests
{
    public class SearchTests
    {
        [Fact]
        public void Search_FindsByNameAndByPageText_StoresResults_OpensData_BackReturnsToSearch()
        {
            // "oak" matches English oak by name; "JAPAN", in capitals, matches Mutsu through its
            // page text.
            string output = Phone.Run("tap Skip\nmenu search\ntype searchTextBox oak\ntap search\nback\n"
                                      + "type searchTextBox JAPAN\ntap search\nselect resultsListBox 0", paid: true);

            Phone.InOrder(output, "> menu search", "== Search ==", "searchTextBox: []",
                "> tap search", "== SearchResults ==", "Mobi Reader", "search results", "resultsListBox 0: English oak",
                "> back", "== Search ==",
                "> tap search", "== SearchResults ==", "resultsListBox 0: Mutsu",
                "> select resultsListBox 0", "== Data ==", "Mutsu");
            // Each search finds a single record, so no second result row appears.
            Assert.DoesNotContain("resultsListBox 1", output);
            var stored = (List<MobiRecord>)IsolatedStorageSettings.ApplicationSettings["searchResults"];
            // Only the last search's results stay stored: Mutsu, key 3.
            Assert.Equal(new[] { 3 }, stored.Select(r => r.key));
        }

        [Fact]
        public void Search_NoWordsOrNothingFound_ShowsAMessageAndStays()
        {
            // First no words at all, then a word no record has; neither stores results or leaves
            // Search.
            string output = Phone.Run("tap Skip\nmenu search\ntap search\ntype searchTextBox zebra\ntap search", paid: true);

            Phone.InOrder(output, "> tap search", "MessageBox: Please type the words to search for", "== Search ==",
                "> tap search", "MessageBox: No records found for \"zebra\"", "== Search ==");
            Assert.IsType<Search>(Phone.Page);
            Assert.False(IsolatedStorageSettings.ApplicationSettings.ContainsKey("searchResults"));
        }

        [Fact]
        public void Search_InTrial_ShowsTheTrialMessage_OnMenuAndData()
        {
            // Search is tried from MainPage and again from a Data page; both stay where they were.
            string output = Phone.Run("tap Skip\nmenu search\nselect mainMenuListBox 0\nselect subjectListBox 1\nselect nameListBox 0\nmenu search");

            Phone.InOrder(output, "> menu search", "MessageBox: Sorry! Application is in trail mode", "== MainPage ==",
                "> menu search", "MessageBox: Sorry! Application is in trail mode", "== Data ==");
            Assert.DoesNotContain("== Search ==", output);
        }
    }
}
