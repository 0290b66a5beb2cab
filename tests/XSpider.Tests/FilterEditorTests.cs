/*
 * Drives the extended filter editor form through its named controls with FormAccess. The tests
 * cover loading a page as XML, switching filter types, adding, updating, deleting, moving and
 * saving filters, and trying filters on the page or on the previous result. Every test starts from
 * a deleted settings file, so no filters are stored under any mapped name Id, and it shows the
 * form before touching it. Stored filters are read back either by a fresh form or by the refresh
 * button, which is how the tests check what the save button wrote.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using XSpider.BO;
using XSpider.Data;
using Xunit;

namespace XSpider.Tests
{
    public class FilterEditorTests : System.IDisposable
    {
        private readonly frmExtendedFilter form = new frmExtendedFilter();

        /// <summary>
        /// Showing the form matters for the tests that read Visible, because a WinForms control
        /// reports Visible as false while its form is hidden.
        /// </summary>
        public FilterEditorTests()
        {
            File.Delete(SettingsManager.Current.FileName);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private T Get<T>(string name)
        {
            return FormAccess.Get<T>(form, name);
        }

        /// <summary>
        /// The second box defaults to empty so that a one-value filter does not keep text left by
        /// an earlier call.
        /// </summary>
        private void SetFilter(string type, string value, string valueExt = "")
        {
            Get<ComboBox>("cboxFilterType").Text = type;
            Get<TextBox>("txtFilterValue").Text = value;
            Get<TextBox>("txtFilterValueExt").Text = valueExt;
        }

        /// <summary>
        /// Each item text has the form "Type: value | second value [range]", for example "Simple:
        /// &lt;b&gt; | &lt;/b&gt; [All]", or "[1 - 2]" for a take range.
        /// </summary>
        private string[] Filters()
        {
            return Get<CheckedListBox>("cblstFilters").Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        private void LoadPage(string url)
        {
            Get<TextBox>("txtUrl").Text = url;
            FormAccess.Click(form, "cmdExtractUrl");
        }

        [Fact]
        public void TheUrlButtonShowsThePageAsXmlOrSaysWhatIsWrong()
        {
            using (TestSite site = TestSite.Default())
            {
                LoadPage(site.Url("/page1.html"));
                string shown = Get<TextEditorControl>("txtPageSource").Text;
                Assert.StartsWith("<?xml", shown);
                Assert.Contains("<p class=\"price\">20</p>", shown);

                // AnswerMessageBox is set up before the click that shows the box, and the function
                // it returns gives the text that box showed.
                System.Func<string> message = FormAccess.AnswerMessageBox(DialogResult.OK);
                LoadPage("");
                Assert.Equal("Url is not specified", message());

                message = FormAccess.AnswerMessageBox(DialogResult.OK);
                LoadPage(site.Url("/missing.html"));
                Assert.Equal("Specified Url is invalid", message());
            }
        }

        [Fact]
        public void TheFilterTypeSetsTheLabelsAndTheSecondBox()
        {
            Dictionary<string, string[]> expected = new Dictionary<string, string[]>
            {
                { "Simple", new[] { "Starts With", "Ends With", "True" } },
                { "Replace Html Tags", new[] { "Find Tag", "Replace With", "True" } },
                { "XPath Expression", new[] { "XPath Expression", "", "False" } },
                { "Regular Expression", new[] { "Regular Expression", "", "False" } },
            };
            // The loop moves from a one-box type to the two-box types and back, so both showing
            // and hiding the second box are exercised.
            foreach (string type in new[] { "XPath Expression", "Simple", "Replace Html Tags", "Regular Expression" })
            {
                Get<ComboBox>("cboxFilterType").Text = type;
                Assert.Equal(expected[type], new[] { Get<Label>("lblFilterName").Text, Get<Label>("lblFilterExtName").Text, Get<TextBox>("txtFilterValueExt").Visible.ToString() });
            }
        }

        [Fact]
        public void FiltersAreAddedOnceUpdatedAndDeletedAfterConfirmation()
        {
            SetFilter("Simple", "<b>", "</b>");
            FormAccess.Click(form, "cmdAddToFilters");
            // The second click adds nothing, because the same filter is already in the list.
            FormAccess.Click(form, "cmdAddToFilters");
            SetFilter("XPath Expression", "//title");
            FormAccess.Click(form, "cmdAddToFilters");
            Assert.Equal(new[] { "Simple: <b> | </b> [All]", "XPath Expression: //title |  [All]" }, Filters());

            // Selecting a filter loads it into the editor; Update writes the editor back to it.
            Get<CheckedListBox>("cblstFilters").SelectedIndex = 0;
            Assert.Equal("<b>", Get<TextBox>("txtFilterValue").Text);
            Get<TextBox>("txtFilterValue").Text = "<i>";
            // Take Range with Take Last unchecked and a To of 2 gives the range "[1 - 2]", since
            // From stays at 1.
            Get<RadioButton>("radTakeRange").Checked = true;
            Get<CheckBox>("chkTakeLast").Checked = false;
            Get<NumericUpDown>("numTakeTo").Value = 2;
            FormAccess.Click(form, "cmdUpdateFilter");
            Assert.Equal("Simple: <i> | </b> [1 - 2]", Filters()[0]);

            System.Func<string> message = FormAccess.AnswerMessageBox(DialogResult.No);
            // Answering No leaves both filters in place; the Yes answer below removes the selected
            // first one.
            FormAccess.Click(form, "cmdDeleteFilter");
            Assert.Equal("Delete selected filter?", message());
            Assert.Equal(2, Filters().Length);

            FormAccess.AnswerMessageBox(DialogResult.Yes);
            FormAccess.Click(form, "cmdDeleteFilter");
            Assert.Equal(new[] { "XPath Expression: //title |  [All]" }, Filters());
        }

        [Fact]
        public void SavedFiltersAreStoredUnderTheMappedNameIdAndReloaded()
        {
            SetFilter("Simple", "<b>", "</b>");
            FormAccess.Click(form, "cmdAddToFilters");
            SetFilter("Regular Expression", "\\d+");
            FormAccess.Click(form, "cmdAddToFilters");

            // A mapped name Id that is not a number saves nothing, so the settings file is not
            // even created.
            Get<TextBox>("txtMappedNameId").Text = "x";
            FormAccess.Click(form, "cmdSaveFilters");
            Assert.False(File.Exists(SettingsManager.Current.FileName));

            Get<TextBox>("txtMappedNameId").Text = "7";
            FormAccess.Click(form, "cmdSaveFilters");
            Get<CheckedListBox>("cblstFilters").SelectedIndex = 0;
            FormAccess.AnswerMessageBox(DialogResult.Yes);
            FormAccess.Click(form, "cmdDeleteFilter");
            // Saving after the delete also removes the deleted filter from the store, so only the
            // regular expression is reloaded.
            FormAccess.Click(form, "cmdSaveFilters");

            // A new form, as after a restart, shows what was stored.
            using (frmExtendedFilter reopened = new frmExtendedFilter())
            {
                reopened.Show();
                FormAccess.Get<TextBox>(reopened, "txtMappedNameId").Text = "7";
                FormAccess.Click(reopened, "cmdRefreshFilters");
                Assert.Equal(new[] { "Regular Expression: \\d+ |  [All]" },
                             FormAccess.Get<CheckedListBox>(reopened, "cblstFilters").Items.Cast<object>().Select(i => i.ToString()));
                // After a refresh the first filter is selected and loaded into the editor.
                Assert.Equal("\\d+", FormAccess.Get<TextBox>(reopened, "txtFilterValue").Text);
            }
        }

        [Fact]
        public void TheTryButtonsPutTheFilteredValuesIntoResult()
        {
            using (TestSite site = TestSite.Default())
            {
                LoadPage(site.Url("/index.html"));
                RichTextBox result = Get<RichTextBox>("txtFilterResult");

                // The Simple filter takes each link target between the href marker and the next
                // quote, joined by spaces.
                SetFilter("Simple", "<a href=\"", "\"");
                FormAccess.Click(form, "cmdTestFilterPageSource");
                Assert.StartsWith("page1.html /sub/page2.html", result.Text);

                SetFilter("Regular Expression", "\\d");
                // This button filters the text already in the result rather than the page, so \d
                // picks the digits of the link list and joins them without spaces.
                FormAccess.Click(form, "cmdTestFilterResult");
                Assert.Equal("1210", result.Text);

                // The checked filters run in list order, each on the value of the one before.
                SetFilter("XPath Expression", "//p");
                FormAccess.Click(form, "cmdAddToFilters");
                SetFilter("Replace Html Tags", "1");
                FormAccess.Click(form, "cmdAddToFilters");
                SetFilter("Simple", "x", "y");
                FormAccess.Click(form, "cmdAddToFilters");
                // For example, //p gives the price paragraph's text "10", the Replace Html Tags
                // filter removes the "1", and the unchecked third filter is skipped, which leaves
                // "0".
                Get<CheckedListBox>("cblstFilters").SetItemChecked(2, false);
                FormAccess.Click(form, "cmdExecSelectedFilters");
                Assert.Equal("0", result.Text);
            }
        }

        [Fact]
        public void BeforeAPageIsLoadedFilterPageSourceGivesAnEmptyResult()
        {
            // The stale text must go: with no page loaded, the result becomes empty instead of
            // keeping "old".
            Get<RichTextBox>("txtFilterResult").Text = "old";
            FormAccess.Click(form, "cmdTestFilterPageSource");
            Assert.Equal("", Get<RichTextBox>("txtFilterResult").Text);
        }

        [Fact]
        public void TakeRangeShowsTheRangeInputsAndTakeAllHidesThem()
        {
            string[] range = { "numTakeFrom", "numTakeTo", "chkTakeLast", "lblTakeRangeFrom", "lblTakeRangeTo" };
            // An empty editor still adds a filter. Selecting it makes the range controls belong to
            // that filter, and a new filter takes all values, so the controls start hidden.
            FormAccess.Click(form, "cmdAddToFilters");
            Get<CheckedListBox>("cblstFilters").SelectedIndex = 0;
            Assert.All(range, name => Assert.False(Get<Control>(name).Visible));

            Get<RadioButton>("radTakeRange").PerformClick();
            Assert.All(range, name => Assert.True(Get<Control>(name).Visible));
            Get<RadioButton>("radTakeAll").PerformClick();
            Assert.All(range, name => Assert.False(Get<Control>(name).Visible));
        }

        [Fact]
        public void MoveUpChangesTheChainAndSaveKeepsTheNewOrder()
        {
            using (TestSite site = TestSite.Default())
            {
                LoadPage(site.Url("/index.html"));
                Get<TextBox>("txtMappedNameId").Text = "7";
                SetFilter("Replace Html Tags", "<p", "</p>");
                FormAccess.Click(form, "cmdAddToFilters");
                FormAccess.Click(form, "cmdSaveFilters");
                // The second filter is not stored yet when it moves.
                SetFilter("Simple", "price\">", "</p>");
                FormAccess.Click(form, "cmdAddToFilters");
                // The Replace Html Tags filter runs first and removes the whole price paragraph,
                // so the Simple filter after it finds no marker and the result is empty.
                FormAccess.Click(form, "cmdExecSelectedFilters");
                Assert.Equal("", Get<RichTextBox>("txtFilterResult").Text);

                Get<CheckedListBox>("cblstFilters").SelectedIndex = 1;
                FormAccess.Click(form, "cmdMoveFilterUp");
                // The second click finds the filter already at the top and leaves the order as it
                // is.
                FormAccess.Click(form, "cmdMoveFilterUp");
                string[] moved = Filters();
                Assert.Equal(new[] { "Simple: price\"> | </p> [All]", "Replace Html Tags: <p | </p> [All]" }, moved);
                FormAccess.Click(form, "cmdExecSelectedFilters");
                // In the new order the Simple filter reads the price "10" before the paragraph is
                // removed.
                Assert.Equal("10", Get<RichTextBox>("txtFilterResult").Text);

                // Saving after the move writes both the unsaved filter and the new order, so a
                // refresh shows the same list.
                FormAccess.Click(form, "cmdSaveFilters");
                FormAccess.Click(form, "cmdRefreshFilters");
                Assert.Equal(moved, Filters());
            }
        }

        [Fact]
        public void AnUncheckedFilterStaysUncheckedAfterSave()
        {
            FormAccess.Click(form, "cmdAddToFilters");
            CheckedListBox filters = Get<CheckedListBox>("cblstFilters");
            // Unchecking the only filter before saving checks that the checked state is stored
            // with the filter and restored by the refresh.
            filters.SetItemChecked(0, false);

            Get<TextBox>("txtMappedNameId").Text = "7";
            FormAccess.Click(form, "cmdSaveFilters");
            FormAccess.Click(form, "cmdRefreshFilters");
            Assert.Single(filters.Items);
            Assert.False(filters.GetItemChecked(0));
        }
    }
}
