/*
 * Drives the main window that builds a template and crawls a site. The tests check link listing,
 * data extraction with stored filters, abort and the empty-URL message. Each test deletes the
 * settings file and sets both delays of the shared crawler to zero, because the abort test raises
 * one of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using XSpider.BO;
using XSpider.Data;
using XSpider.Services;
using Xunit;

namespace XSpider.Tests
{
    public class MainWindowTests : IDisposable
    {
        private readonly frmBuiltTemplate form = new frmBuiltTemplate();

        public MainWindowTests()
        {
            File.Delete(SettingsManager.Current.FileName);
            WebSiteCrawler.Current.ExtractLinksCrawlingDelay = 0;
            WebSiteCrawler.Current.ExtractDataCrawlingDelay = 0;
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
        /// Flattens the tree depth first, giving each node's text before those of its children.
        /// </summary>
        private static IEnumerable<string> Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n.Text }.Concat(Texts(n.Nodes)));
        }

        [Fact]
        public void ExtractLinksListsTheSitePages()
        {
            using (TestSite site = TestSite.Default())
            {
                Get<TextBox>("txtStartingUrl").Text = site.Url("/index.html");
                FormAccess.Click(form, "cmdExtractLinks");

                Assert.Equal(new[] { "/a/b/two.html", "/index.html", "/missing.html", "/page1.html", "/sub/page2.html" }.Select(site.Url),
                             Get<ListBox>("lstLinks").Items.Cast<string>().OrderBy(u => u));
            }
        }

        [Fact]
        public void ExtractDataShowsTheValuesOfTheStoredFiltersForEachPage()
        {
            using (TestSite site = TestSite.Default())
            {
                // Two filters are stored under mapping Id 11 and run in order: the first takes the
                // price, and the second turns each "0" into " euro", so a price of 10 shows as "1
                // euro".
                new TemplateFilter { Value = "class=\"price\">", ValueExt = "</p>" }.Update(11);
                new TemplateFilter { FilterType = EnumFilterType.Simple_Replace, Value = "0", ReplaceValue = " euro" }.Update(11);
                // The grid row links Id 11 to the field name Price.
                Get<DataGridView>("gridMappedNames").Rows.Add("11", "Price");
                Get<TextBox>("txtStartingUrl").Text = site.Url("/index.html");
                FormAccess.Click(form, "cmdExtractData");

                TreeNodeCollection pages = Get<TreeView>("treeData").Nodes;
                // The test expects one top node for each page that produced data.
                Assert.Equal(3, pages.Count);
                List<string> texts = Texts(pages).ToList();
                Assert.Equal(new[] { "1 euro", "2 euro", "3 euro" }, texts.Where(t => t.EndsWith("euro")).OrderBy(t => t));
                Assert.Contains(site.Url("/sub/page2.html"), texts);
            }
        }

        [Fact]
        public void AbortEndsTheCrawlAndAnEmptyUrlIsRefused()
        {
            using (TestSite site = TestSite.Default())
            {
                WebSiteCrawler.Current.ExtractLinksCrawlingDelay = 1000;
                // A Windows Forms timer ticks on the UI thread, so this Abort click lands while
                // the click on cmdExtractLinks below is still being handled and its jobs wait out
                // the 1000 ms delay.
                Timer abort = new Timer { Interval = 100 };
                abort.Tick += (s, e) => { abort.Stop(); FormAccess.Click(form, "cmdAbort"); };
                abort.Start();
                Get<TextBox>("txtStartingUrl").Text = site.Url("/index.html");
                FormAccess.Click(form, "cmdExtractLinks");
                Assert.Empty(Get<ListBox>("lstLinks").Items);
                // Lets the canceled job end before another crawl starts.
                System.Threading.Thread.Sleep(1000);

                Func<string> message = FormAccess.AnswerMessageBox(DialogResult.OK);
                Get<TextBox>("txtStartingUrl").Text = " ";
                // A URL made only of a space counts as not specified.
                FormAccess.Click(form, "cmdExtractData");
                Assert.Equal("Url is not specified", message());
            }
        }
    }
}
