/*
 * Exercises the crawler shared through WebSiteCrawler.Current against a local TestSite. It covers
 * link extraction and its depth, the URL filter and the job cap, data extraction through a
 * template, aborting a crawl, and the keep-alive rule of a single UrlProcessJob. Each crawl test
 * subscribes a handler to the crawler's per-URL event, starts a crawl, unsubscribes in a finally
 * block and then checks what the handler collected. Because the crawler instance is shared, a
 * setting that one test changes stays in place until the next test's constructor resets it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using XSpider.BO;
using XSpider.Services;
using Xunit;

namespace XSpider.Tests
{
    public class CrawlerTests
    {
        private readonly WebSiteCrawler crawler = WebSiteCrawler.Current;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. It undoes the
        /// lower job caps and longer delays that some tests set, and a zero delay keeps the crawls
        /// short.
        /// </summary>
        public CrawlerTests()
        {
            crawler.ExtractLinksMaxJobCount = 100;
            crawler.ExtractDataMaxJobCount = 100;
            crawler.ExtractLinksCrawlingDelay = 0;
            crawler.ExtractDataCrawlingDelay = 0;
        }

        private List<string> ExtractLinks(string startUrl, string filterUrl)
        {
            List<string> processed = new List<string>();
            // The handler locks the list in case jobs report URLs from several threads at once.
            UrlParamEventHandler handler = (s, e) => { lock (processed) processed.Add(e.UrlParam.Url); };
            crawler.ExtractLinksUrlProcessed += handler;
            try
            {
                // The list is read as soon as this call returns, so the helper counts on
                // ExtractLinks returning only after the crawl is over.
                crawler.ExtractLinks(startUrl, filterUrl, 2);
            }
            finally
            {
                // Removing the handler in finally keeps it from collecting URLs of later crawls on
                // the shared crawler, even when ExtractLinks throws.
                crawler.ExtractLinksUrlProcessed -= handler;
            }
            // Sorting makes the result independent of the order in which pages finish, so it can
            // be compared with a fixed, ordered array.
            processed.Sort();
            return processed;
        }

        /// <summary>
        /// Builds a template with two mapped names. Price takes the text between the price
        /// paragraph's opening marker and &lt;/p&gt; with a Simple filter, and Title takes the page
        /// title with an XPath filter.
        /// </summary>
        private static Template PriceTemplate()
        {
            Template template = new Template();
            template.MappedNames.Add(new MappedName { Id = 1, Name = "Price", Filters = new List<TemplateFilter>
            {
                new TemplateFilter { Id = 1, Value = "class=\"price\">", ValueExt = "</p>" },
            }});
            template.MappedNames.Add(new MappedName { Id = 2, Name = "Title", Filters = new List<TemplateFilter>
            {
                new TemplateFilter { Id = 2, FilterType = EnumFilterType.XPath_Expression, Value = "//title" },
            }});
            return template;
        }

        [Fact]
        public void ExtractLinksRaisesOncePerSitePageAndFollowsNoRejectedLink()
        {
            using (TestSite site = TestSite.Default())
            {
                // With 2 crawl levels a link at most two sub folders below the root is followed.
                Assert.Equal(new[] { site.Url("/a/b/two.html"), site.Url("/index.html"), site.Url("/missing.html"), site.Url("/page1.html"), site.Url("/sub/page2.html") },
                             ExtractLinks(site.Url("/index.html"), ""));

                // A filter URL keeps only the links that contain it; the start page is always processed.
                Assert.Equal(new[] { site.Url("/index.html"), site.Url("/sub/page2.html") },
                             ExtractLinks(site.Url("/index.html"), "/sub/"));
            }
        }

        [Fact]
        public void JobCapLimitsTheCrawlAndNothingIsQueuedWithoutOne()
        {
            using (TestSite site = TestSite.Default())
            {
                // With a cap of 2, exactly two of the five site URLs are processed.
                crawler.ExtractLinksMaxJobCount = 2;
                Assert.Equal(2, ExtractLinks(site.Url("/index.html"), "").Count);

                // A cap of 0 queues nothing, not even the start page.
                crawler.ExtractLinksMaxJobCount = 0;
                Assert.Empty(ExtractLinks(site.Url("/index.html"), ""));
            }
        }

        [Fact]
        public void AJobRunsOnlyWhileKeptAliveAndIsNeverLeftInProcess()
        {
            List<string> ran = new List<string>();
            UrlParam urlParam = new UrlParam("u", "ProcessUrl");
            ManualResetEvent done = new ManualResetEvent(false);
            // The job gets a zero delay, a process callback that records the URL and a completion
            // callback that records "complete", so the order of entries shows what ran.
            UrlProcessJob job = new UrlProcessJob(urlParam, done, 0, (url, delay) => ran.Add(url), p => ran.Add("complete"));

            // A keep-alive that answers false stops the job before either callback runs.
            job.Process(new KeepAliveDelegate(() => false));
            Assert.Empty(ran);

            job.Process(new KeepAliveDelegate(() => true));
            Assert.Equal(new[] { "u", "complete" }, ran);
            // WaitOne(0) checks the event without waiting, so this passes only if the job has
            // already signaled it.
            Assert.True(done.WaitOne(0));

            // The pool marks the entry InProcess only after queuing it, when the job may have ended.
            urlParam.State = UrlState.InProcess;
            Assert.Equal(UrlState.Completed, urlParam.State);
        }

        [Fact]
        public void ExtractLinksAbortEndsTheCrawlUnderWay()
        {
            using (TestSite site = TestSite.Default())
            {
                // The 300 ms delay keeps later jobs waiting long enough for the abort, called by
                // the first processed URL, to reach them.
                crawler.ExtractLinksCrawlingDelay = 300;
                int processed = 0;
                UrlParamEventHandler handler = (s, e) => { processed++; crawler.ExtractLinksAbort(); };
                crawler.ExtractLinksUrlProcessed += handler;
                try
                {
                    crawler.ExtractLinks(site.Url("/index.html"), "", 2);
                    // The 600 ms sleep gives any job that escaped the abort time to report, so a
                    // count of 1 shows that none did.
                    System.Threading.Thread.Sleep(600);
                }
                finally
                {
                    crawler.ExtractLinksUrlProcessed -= handler;
                }
                Assert.Equal(1, processed);
            }
        }

        [Fact]
        public void ExtractDataGivesTheNamedValuesOfEachLoadedPage()
        {
            using (TestSite site = TestSite.Default())
            {
                List<PageTags> raised = new List<PageTags>();
                ExtractedDataEventHandler handler = (s, e) => { lock (raised) raised.Add(e.PageTags); };
                crawler.ExtractDataUrlProcessed += handler;
                try
                {
                    // The field list holds " price " in lower case with spaces, and the assertions
                    // expect it to select the Price mapping, so names are compared trimmed and
                    // without regard to case.
                    crawler.ExtractData(site.Url("/index.html"), "", PriceTemplate(), new List<string> { " price " }, 2);
                }
                finally
                {
                    crawler.ExtractDataUrlProcessed -= handler;
                }

                // The missing page does not load, so it raises nothing; Title is not asked for.
                Dictionary<string, string> values = raised.ToDictionary(p => p.Url, p => p.TagItemCollection.Single(t => t.Name == "Price").Values.Single());
                // Each raised PageTags carries one Price value per page; for example, the price
                // paragraph of /page1.html yields "20".
                Assert.Equal(new Dictionary<string, string>
                {
                    { site.Url("/index.html"), "10" }, { site.Url("/page1.html"), "20" }, { site.Url("/sub/page2.html"), "30" },
                }, values);
                // The assertions expect ExtractedData to hold as many pages as raised the event.
                Assert.Equal(3, crawler.ExtractedData.PagesList.Count);
            }
        }

        [Fact]
        public void ExtractDataStartsNothingWithAnInvalidTemplateAndAbortEndsIt()
        {
            using (TestSite site = TestSite.Default())
            {
                int raised = 0;
                ExtractedDataEventHandler handler = (s, e) => { raised++; crawler.ExtractDataAbort(); };
                crawler.ExtractDataUrlProcessed += handler;
                try
                {
                    // A template with no mapped names and an empty field list starts no crawl, so
                    // no event is raised and the handler's abort never runs.
                    crawler.ExtractData(site.Url("/index.html"), "", new Template(), new List<string>(), 2);
                    Assert.Equal(0, raised);

                    crawler.ExtractDataCrawlingDelay = 300;
                    // Here the first page raised calls ExtractDataAbort; the 300 ms delay and the
                    // 600 ms sleep work as in the ExtractLinks abort test, so only that one page
                    // is counted.
                    crawler.ExtractData(site.Url("/index.html"), "", PriceTemplate(), new List<string> { "Title" }, 2);
                    System.Threading.Thread.Sleep(600);
                }
                finally
                {
                    crawler.ExtractDataUrlProcessed -= handler;
                }
                Assert.Equal(1, raised);
            }
        }
    }
}
