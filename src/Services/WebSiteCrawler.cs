/*
 * Crawls a website in two separate modes: gathering links, and extracting data from pages with a
 * template, each mode driven through its own ThreadPoolModule. A public entry method stores its
 * parameters in properties, resets its pool, queues the starting URL and then blocks, pumping the
 * Windows Forms message loop every 100 ms until the pool reports completion. Each queued handler
 * downloads one page, checks every link on it with ValidateUrl and queues the accepted links back
 * into the same pool. The data handler also runs the filter chain of each selected mapped name
 * over the page HTML and raises an event with the resulting PageTags. One shared instance, created
 * lazily through Current, holds all of this state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using HtmlAgilityPack;
using XSpider.BO;
using System.Text.RegularExpressions;

namespace XSpider.Services
{
    /// <summary>
    /// this is the main component. it analyzes the website, extracts the links from the web pages, 
    /// filters the links and uses the filtered data to extract valuable information from each page.
    /// </summary>
    public class WebSiteCrawler
    {
        #region Events

        /// <summary>
        /// Raised with this crawler as sender whenever the links pool raises its own UrlProcessed;
        /// the constructor sets up that relay.
        /// </summary>
        public event UrlParamEventHandler ExtractLinksUrlProcessed;
        /// <summary>
        /// Raised from inside ExtractDataHandler once for each page that loads, carrying that
        /// page's PageTags.
        /// </summary>
        public event ExtractedDataEventHandler ExtractDataUrlProcessed;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Subscribed to the links pool's UrlProcessed; it re-raises the same arguments so that
        /// subscribers see the crawler as sender instead of the pool.
        /// </summary>
        protected void OnExtractLinksUrlProcessed(object sender, UrlParamEventArgs e)
        {
            //on event occured, emit event
            OnExtractLinksUrlProcessed(e);
        }

        #endregion

        #region Protected Methods

        private void OnExtractLinksUrlProcessed(UrlParamEventArgs e)
        {
            // With no subscribers the event is simply not raised.
            if (ExtractLinksUrlProcessed != null)
            {
                ExtractLinksUrlProcessed(this, e);
            }
        }

        private void OnExtractDataUrlProcessed(ExtractedDataEventArgs e)
        {
            if (ExtractDataUrlProcessed != null)
            {
                ExtractDataUrlProcessed(this, e);
            }
        }

        #endregion

        #region Private Members
        /// <summary>
        /// holds the a singleton instance
        /// </summary>
        static WebSiteCrawler _current = null;

        /// <summary>
        /// Link crawling uses ThreadPoolModule.Current and data extraction uses
        /// ThreadPoolModule.Second; each mode's wait loop, Reset and Cancel act only on its own
        /// field.
        /// </summary>
        ThreadPoolModule _extractLinksThread = ThreadPoolModule.Current;

        ThreadPoolModule _extractDataThread = ThreadPoolModule.Second;

        /// <summary>
        /// These delegates are created once in the constructor and handed to the pool with every
        /// queued URL, including by the handlers themselves when they queue the links they find.
        /// </summary>
        ExtractLinksDelegate _extractLinksHandler = null;

        ExtractDataDelegate _extractDataHandler = null;

        /// <summary>
        /// Holds the filter parameter for the excluded links.
        /// any link with the types inside this collection contains will be excluded from further crawling.
        /// </summary>
        IEnumerable<string> ExcludedLinksFilters
        {
            // ValidateUrl compares these in lower case, so any URL containing one anywhere is
            // rejected, e.g. "page.aspx#top" through "#" and "logo.png?v=1" through ".png".
            get
            {
                yield return "returnurl";
                yield return "javascript";
                yield return "#";
                yield return ".jpeg";
                yield return ".gif";
                yield return ".png";
            }
        }

        #endregion

        /// <summary>
        /// The entry methods set Busy and set Idle again once their wait loop ends; the abort
        /// methods set Stopping.
        /// </summary>
        public enum EnumCrawlerState
        {
            Idle,
            Busy,
            Stopping
        }


        #region Private Member Varaibles

        HtmlParser _extractLinksHtmlParser;
        HtmlParser _extractDataHtmlParser;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Only Current calls this. The link crawling delay starts at 2000, while the data crawling
        /// delay keeps the int default of 0 unless a caller sets it.
        /// </summary>
        private WebSiteCrawler()
        {
            ExtractLinksCrawlerState = EnumCrawlerState.Idle;
            ExtractLinksFilterUrl = string.Empty;
            ExtractLinksStartingUrl = string.Empty;
            ExtractLinksCrawlingDelay = 2000;

            ExtractLinksHtmlParser = new HtmlParser();
            ExtractDataHtmlParser = new HtmlParser();

            //init delegate
            _extractLinksHandler = new ExtractLinksDelegate(ExtractLinksHandler);
            // The subscription below is the only link between the links pool's notifications and
            // ExtractLinksUrlProcessed.
            _extractDataHandler = new ExtractDataDelegate(ExtractDataHandler);
            //add eventhandlers for events raised from thread
            _extractLinksThread.UrlProcessed += new UrlParamEventHandler(OnExtractLinksUrlProcessed);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Queues the first URL, then blocks the caller until the pool reports IsCompleted.
        /// Sleeping 100 ms and calling Application.DoEvents on each pass lets the UI keep handling
        /// messages, such as an abort click, while this call has not returned. URLs queued by the
        /// handler keep the pool busy, so the loop only ends once the whole crawl has drained.
        /// </summary>
        private void ExtractLinksInThread(string url)
        {
            _extractLinksThread.ProcessUrl(url, _extractLinksHandler, ExtractLinksCrawlingDelay);

            while (!_extractLinksThread.IsCompleted)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Same wait as the link crawl; the pool's ExtractedData is copied into the property only
        /// after the pool reports completion.
        /// </summary>
        private void ExtractDataInThread(string url)
        {
            _extractDataThread.ExtractData(url, _extractDataHandler, ExtractDataCrawlingDelay);

            while (!_extractDataThread.IsCompleted)
            {
                System.Threading.Thread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
            }
            
            //set extracted data
            ExtractedData = _extractDataThread.ExtractedData;
        }

        /// <summary>
        /// Handles one URL for the data pool. If Load returns false, nothing is queued, no event is
        /// raised and null is returned. Otherwise every link that passes ValidateUrl is queued
        /// first, then the page's tags are extracted, announced and returned. Any exception is
        /// swallowed and also gives null.
        /// </summary>
        private PageTags ExtractDataHandler(string url, int startDelay)
        {
            try
            {
                HtmlParser docPage = new HtmlParser();

                // download html contents from url
                if (docPage.Load(url))
                {
                    List<string> Links = docPage.GetLinks();
                    foreach (string link in Links)
                    {
                        string newUrl = link;

                        // ValidateUrl may rewrite the link into absolute form, and a foreach
                        // variable cannot be passed by ref, hence the copy in newUrl.
                        if (ValidateUrl(ref newUrl, ExtractDataFilterUrl, ExtractDataRootUrl, ExtractDataCrawlLevels))
                        {
                            _extractDataThread.ExtractData(newUrl, _extractDataHandler, ExtractDataCrawlingDelay);
                        }
                    }

                    PageTags pageTags = ExtractHtmlTags(docPage);

                    OnExtractDataUrlProcessed(new ExtractedDataEventArgs(pageTags));

                    return pageTags;
                }

            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// Applies one TemplateFilter to text and returns a single string. The first switch
        /// collects pieces into tmp according to the filter type, the second narrows them to a
        /// 1-based range for Simple_Extraction and XPath, and the pieces are then joined with
        /// spaces and their whitespace is normalised. ExtractHtmlTags chains calls so that each
        /// filter's output feeds the next filter.
        /// </summary>
        public string ExecuteFilter(TemplateFilter filter, string pageSource)
        {
            string extractedValue = string.Empty;
            List<string> tmp = new List<string>();

            switch (filter.FilterType)
            {
                // Example: Value "<b>", ValueExt "</b>" and source "x<b>A</b>y<b>B</b>" split into
                // ["x","A</b>y","B</b>"]. Cutting each token after the first at "</b>" gives "A"
                // and "B", or "<b>A</b>" and "<b>B</b>" with KeepMachingTags. The split on Value
                // is case-sensitive, while the search for ValueExt ignores case.
                case EnumFilterType.Simple_Extraction:
                    {
                        //parse paramter
                        string[] tokens = pageSource.Split(new[] { filter.Value }, StringSplitOptions.None);
                        if (tokens.Length > 1)
                        {
                            // Starting at 1 skips tokens[0], the text before the first start
                            // marker.
                            for (int i = 1; i < tokens.Length; i++)
                            {
                                string row = tokens[i];

                                if (!string.IsNullOrEmpty(filter.ValueExt))
                                {
                                    // IsValueExtLast takes the last closing marker in the token,
                                    // and a token runs up to the next start marker or the end of
                                    // the page; so "A</b>x</b>" yields "A</b>x" instead of "A".
                                    int index;

                                    //find the position of the next tag
                                    if (filter.IsValueExtLast)
                                    {
                                        //find the last closing tag
                                        index = row.LastIndexOf(filter.ValueExt, StringComparison.CurrentCultureIgnoreCase);
                                    }
                                    else
                                    {
                                        //find the first closing tag
                                        index = row.IndexOf(filter.ValueExt, StringComparison.CurrentCultureIgnoreCase);
                                    }

                                    // A token with no closing marker (index -1) adds nothing.
                                    if (index > 0)
                                    {
                                        //set appropriate data first closing tag

                                        string data = row.Substring(0, index);
                                        if (filter.KeepMachingTags)
                                        {
                                            // With KeepMachingTags the markers are put back around
                                            // the content and the result is trimmed.
                                            data = string.Format("{0}{1}{2}", filter.Value, data, filter.ValueExt).Trim();
                                        }
                                        //set data into collection
                                        tmp.Add(data);
                                    }
                                    else if (index == 0)
                                    {
                                        //probabbly buggy code, someone might put < / p > once in a row
                                        if (filter.KeepMachingTags)
                                        {
                                            tmp.Add(string.Format("{0}{1}", filter.Value, filter.ValueExt).Trim());
                                        }
                                     }
                                }
                                else
                                {
                                    //this algorithm will extract the entire html from start tag to elnd of page
                                    if (filter.KeepMachingTags)
                                    {
                                        // With no ValueExt, each piece runs from its start marker
                                        // to the next start marker or to the end of the page.
                                        tmp.Add(string.Format("{0}{1}", filter.Value, row).Trim());
                                    }
                                    else
                                    {
                                        tmp.Add(row);
                                    }
                                }
                            }
                        }
                        break;
                    }
                // With no ValueExt, every occurrence of Value becomes ReplaceValue. Otherwise each
                // span from Value through the first following ValueExt is replaced. Example: Value
                // "<i>", ValueExt "</i>" and an empty ReplaceValue turn "a<i>b</i>c<i>d" into "a"
                // + "c" + "<i>d" = "ac<i>d", because the last start marker has no closing marker
                // and is kept.
                case EnumFilterType.Simple_Replace:
                    {
                        if (string.IsNullOrEmpty(filter.ValueExt))
                        {
                            tmp.Add(pageSource.Replace(filter.Value, filter.ReplaceValue).Trim());
                        }
                        else
                        {
                            // When Value never occurs, the text is returned unchanged.
                            string text = pageSource;
                            string[] parts = pageSource.Split(new[] { filter.Value }, StringSplitOptions.None);
                            if (parts.Length > 1)
                            {
                                StringBuilder sb = new StringBuilder(parts[0]);
                                for (int i = 1; i < parts.Length; i++)
                                {
                                    string row = parts[i];
                                    int index = row.IndexOf(filter.ValueExt, StringComparison.CurrentCultureIgnoreCase);
                                    if (index >= 0)
                                    {
                                        //replace everything from start tag to closing tag
                                        parts[i] = string.Format("{0}{1}", filter.ReplaceValue, row.Substring(index + filter.ValueExt.Length));
                                    }
                                    else
                                    {
                                        //no closing tag, keep the start tag
                                        parts[i] = string.Format("{0}{1}", filter.Value, parts[i]);
                                    }
                                    sb.Append(parts[i]);
                                }
                                text = sb.ToString();
                            }
                            tmp.Add(text);
                        }
                        break;
                    }
                // If parsing or the XPath call throws, tmp stays empty and the filter yields an
                // empty string.
                case EnumFilterType.XPath_Expression:
                    {
                        try
                        {
                            HtmlParser docPage = new HtmlParser(pageSource);

                            tmp = docPage.ExecuteXPath(filter.Value, false);
                        }
                        catch (Exception)
                        {

                        }
                        break;
                    }
                // ExecuteRegex gives exactly one piece; an invalid pattern throws inside it, is
                // caught here, and leaves the result empty.
                case EnumFilterType.Regular_Expression:
                    {
                        try
                        {
                            tmp.Add(ExecuteRegex(filter.Value, pageSource, filter.IsTakeAll));
                        }
                        catch (Exception)
                        {

                        }
                        break;
                    }
            }

            // Only extraction results are narrowed by range; replace and regex results pass
            // through as one piece. Example: with 5 pieces, TakeRangeFrom 2 and TakeRangeTo 3,
            // indices 1..2 are kept, so pieces 2 and 3. When IsTakeRangeToLast is set, or
            // TakeRangeTo is at least the count or below TakeRangeFrom, the range runs to the last
            // piece. When TakeRangeFrom exceeds the count, the result is empty.
            switch (filter.FilterType)
            {
                case EnumFilterType.Simple_Extraction:
                case EnumFilterType.XPath_Expression:
                    {
                        if (!filter.IsTakeAll)
                        {
                            if (tmp.Count > 0)
                            {
                                List<string> rtmp = new List<string>();
                                if (filter.TakeRangeFrom <= tmp.Count)
                                {
                                    int from = filter.TakeRangeFrom - 1;
                                    int to = tmp.Count - 1;
                                    if (!filter.IsTakeRangeToLast && (filter.TakeRangeTo < tmp.Count && filter.TakeRangeTo >= filter.TakeRangeFrom))
                                    {
                                        to = filter.TakeRangeTo - 1;
                                    }
                                    for (int j = from; j <= to; j++)
                                    {
                                        rtmp.Add(tmp[j].Trim());
                                    }
                                }
                                tmp = rtmp;
                            }
                        }
                        break;
                    }
            }

            // Pieces are combined by ToDelimitedString with a single space. Then every CR, LF and
            // tab becomes a space and runs of two or more spaces collapse to one, e.g. "a\r\n b"
            // becomes "a   b" and then "a b".
            extractedValue = XSpider.BO.Extenders.ToDelimitedString(tmp, " ");

            //remove carriage feeds
            extractedValue = Regex.Replace(extractedValue, @"[\r\n\t]", " ");
            //remove double spaces
            return Regex.Replace(extractedValue, @" {2,}", " ");
        }

        /// <summary>
        /// Builds the PageTags for one loaded page. Each mapped name of the template that appears
        /// in ExtractMappedNames, compared trimmed and case-insensitively, gets one TagItem whose
        /// single value comes from feeding the page's whole inner HTML through that name's filters
        /// in order. Mapped names that are not selected add nothing. A null ExtractMappedNames
        /// throws here, and ExtractDataHandler turns that into a null result.
        /// </summary>
        private PageTags ExtractHtmlTags(HtmlParser htmlParser)
        {
            PageTags pageTags = new PageTags();
            pageTags.Url = htmlParser.Url;

            foreach (MappedName mappedName in this.TemplateSettings.MappedNames)
            {
                bool executeMappedName = false;
                //are we supposed to execute this MappedName filterset?
                foreach (string name in ExtractMappedNames)
                {
                    if (name.ToLower().Trim() == mappedName.Name.ToLower().Trim())
                    {
                        executeMappedName = true;
                        break;
                    }
                }

                if (executeMappedName)
                {
                    TagItem tagItem = new TagItem();
                    tagItem.Name = mappedName.Name;

                    // Each mapped name starts again from the full page HTML, not from the previous
                    // name's output.
                    string extractedValue = htmlParser.Document.DocumentNode.InnerHtml;
                    // Sorting in place on the shared template sets the chain order by
                    // TemplateFilter's own comparison; this is repeated for every page, so pages
                    // extracted at once take turns, or the sort breaks another page's loop.
                    lock (mappedName.Filters)
                    {
                        mappedName.Filters.Sort();
                        foreach (TemplateFilter filter in mappedName.Filters)
                        {
                            extractedValue = ExecuteFilter(filter, extractedValue);
                        }
                    }

                    tagItem.Values.Add(extractedValue);
                    pageTags.TagItemCollection.Add(tagItem);
                }
            }

            return pageTags;
        }

        /// <summary>
        /// executes the regular expression
        /// </summary>
        private string ExecuteRegex(string regex, string text, bool extract)
        {

            // With extract true, each successful match contributes its longest trimmed group
            // value. Group 0 is the whole match and contains every other group, so the kept value
            // is the trimmed whole match. Values are concatenated with no separator and skipped
            // when empty or when they occur literally inside the pattern text. Example: "\d+" on
            // "a1b22" gives "122" when extracting, or "ab" when not, because then every match is
            // removed.
            StringBuilder sb = new StringBuilder("");

            Regex r = new Regex(regex);

            if (extract)
            {
                MatchCollection matches = r.Matches(text);

                foreach (Match m in matches)
                {
                    if (m.Success)
                    {
                        string strVal = string.Empty;
                        foreach (Group group in m.Groups)
                        {
                            if (group.Success)
                            {
                                if (group.Value.Trim().Length > strVal.Length)
                                {
                                    strVal = group.Value.Trim();
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(strVal) && !regex.Contains(strVal))
                        {
                            sb.Append(string.Format("{0}", strVal));
                        }
                    }
                }


                return sb.ToString();
            }
            else
            {
                return Regex.Replace(text, regex, "");
            }
        }

        /// <summary>
        /// Handles one URL for the links pool. The result of Load is not checked, so GetLinks runs
        /// either way. Every link that passes ValidateUrl is queued back into the same pool, and
        /// any exception is swallowed. This handler raises no event itself; link notifications come
        /// from the pool's UrlProcessed.
        /// </summary>
        private void ExtractLinksHandler(string url, int startDelay)
        {
            try
            {
                HtmlParser docPage = new HtmlParser();

                // download html contents from url
                docPage.Load(url);

                List<string> Links = docPage.GetLinks();
                foreach (string link in Links)
                {

                    string newUrl = link;
                    if (ValidateUrl(ref newUrl, ExtractLinksFilterUrl, ExtractLinksRootUrl, ExtractLinksCrawlLevels))
                    {
                        _extractLinksThread.ProcessUrl(newUrl, _extractLinksHandler, ExtractLinksCrawlingDelay);
                    }
                }

            }
            catch (Exception)
            {

            }
        }

        private bool ValidateUrl(ref string newUrl, string filterUrl, string rootUrl, int crawlLevels)
        {
            bool ret = true;
            foreach (string filter in ExcludedLinksFilters)
            {
                if (newUrl.ToLower().Contains(filter.ToLower()))
                {
                    ret = false;
                    break;
                }
            }
            if (ret && !string.IsNullOrEmpty(filterUrl))
            {
                if (!newUrl.ToLower().Contains(filterUrl.ToLower()))
                {
                    ret = false;
                }
            }

            // This check comes after the others, so a link containing "../" is always rejected,
            // whatever filterUrl is.
            if (newUrl.Contains("../"))
            {
                ret = false;
            }


            if (ret)
            {
                //process incomplete url
                if (!newUrl.ToLower().Contains("http://") && !newUrl.ToLower().Contains("https://"))
                {
                    newUrl = string.Format("{0}/{1}", rootUrl, newUrl);
                    newUrl = newUrl.Replace("//", "/");
                    newUrl = newUrl.Replace("//", "/");

                    newUrl = newUrl.Replace("http:/", "http://");
                    newUrl = newUrl.Replace("https:/", "https://");
                }

                //hosted on the same domain, at most crawlLevels sub folders below its root
                if (newUrl.ToLower().StartsWith(rootUrl.ToLower()))
                {
                    // The query is cut off before counting. "/page.htm" splits into 2 parts,
                    // giving depth 0, and each extra folder adds 1. Links on another host fail
                    // StartsWith and fall through to false.
                    return newUrl.Substring(rootUrl.Length).Split('?')[0].Split('/').Length - 2 <= crawlLevels;
                }
            }
            return false;
        }
        #endregion

        #region Properties

        string ExtractLinksRootUrl
        {
            get
            {
                string Temp = ExtractLinksStartingUrl.Replace("//", "|^|");
                string[] TempArray = Temp.Split('/');
                string RootUrl = TempArray[0].Replace("|^|", "//");
                return RootUrl;
            }
        }


        /// <summary>
        /// Same computation for the data crawl; ExtractDataStartingUrl is only set by ExtractData.
        /// </summary>
        string ExtractDataRootUrl
        {
            get
            {
                string Temp = ExtractDataStartingUrl.Replace("//", "|^|");
                string[] TempArray = Temp.Split('/');
                string RootUrl = TempArray[0].Replace("|^|", "//");
                return RootUrl;
            }
        }

        HtmlParser ExtractLinksHtmlParser
        {
            get { return _extractLinksHtmlParser; }
            set { _extractLinksHtmlParser = value; }
        }

        HtmlParser ExtractDataHtmlParser
        {
            get { return _extractDataHtmlParser; }
            set { _extractDataHtmlParser = value; }
        }

        /// <summary>
        /// The instance is created on first access, and every later access returns that same
        /// object.
        /// </summary>
        public static WebSiteCrawler Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new WebSiteCrawler();
                }

                return _current;
            }
        }

        /// <summary>
        /// Null until the first data crawl completes; each completed crawl replaces it with the
        /// pool's result.
        /// </summary>
        public ExtractedData ExtractedData { get; private set; }
        /// <summary>
        /// a valid link must contain this property, otherwise it will be ignored.
        /// </summary>
        public string ExtractLinksFilterUrl { get; private set; }

        /// <summary>
        /// a valid link must contain this property, otherwise it will be ignored.
        /// </summary>
        public string ExtractDataFilterUrl { get; private set; }

        /// <summary>
        /// application restricts extending this property.
        /// it should not be increased more than 2 for any site, more than 2 ensures extracting the sub folders until the second level.
        /// </summary>
        public int ExtractLinksCrawlLevels { get; private set; }

        /// <summary>
        /// application restricts extending this property.
        /// it should not be increased more than 2 for any site, more than 2 ensures extracting the sub folders until the second level.
        /// </summary>
        public int ExtractDataCrawlLevels { get; private set; }

        /// <summary>
        /// the extracting process will start from this url.
        /// it must be a URL compatible with above two properties.
        /// </summary>
        public string ExtractLinksStartingUrl { get; private set; }

        /// <summary>
        /// the extracting process will start from this url.
        /// it must be a URL compatible with above two properties.
        /// </summary>
        public string ExtractDataStartingUrl { get; private set; }

        /// <summary>
        /// defines the template settings.
        /// this will determine how to match the data to extract
        /// </summary>
        public Template TemplateSettings { get; private set; }

        /// <summary>
        /// contains the names of the fields that will extract.
        /// the extraction process will extract only the records allocated to these mapped names
        /// </summary>
        public List<string> ExtractMappedNames { get; private set; }


        public EnumCrawlerState ExtractLinksCrawlerState { get; private set; }
        public EnumCrawlerState ExtractDataCrawlerState { get; private set; }

        /// <summary>
        /// These delays are passed to the pool with every queued URL of the matching mode, so a
        /// change also affects URLs queued during a running crawl.
        /// </summary>
        public int ExtractLinksCrawlingDelay { get; set; }

        public int ExtractDataCrawlingDelay { get; set; }

        /// <summary>
        /// These forward to the pool's own limits; how the limits are enforced lies with
        /// ThreadPoolModule.
        /// </summary>
        public int ExtractLinksMaxJobCount
        {
            get { return _extractLinksThread.MaxJobCount; }
            set { _extractLinksThread.MaxJobCount = value; }
        }
        public int ExtractLinksMaxThreadCount
        {
            get { return _extractLinksThread.MaxThreadCount; }
            set { _extractLinksThread.MaxThreadCount = value; }
        }

        public int ExtractDataMaxJobCount
        {
            get { return _extractDataThread.MaxJobCount; }
            set { _extractDataThread.MaxJobCount = value; }
        }
        public int ExtractDataMaxThreadCount
        {
            get { return _extractDataThread.MaxThreadCount; }
            set { _extractDataThread.MaxThreadCount = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the crawl settings that ValidateUrl and ExtractLinksRootUrl read, resets the
        /// links pool so that an earlier run does not carry over, and then blocks in
        /// ExtractLinksInThread until the crawl drains before returning to Idle.
        /// </summary>
        public void ExtractLinks(string startingUrl, string filterUrl, int crawlLevels)
        {
            ExtractLinksStartingUrl = startingUrl;
            ExtractLinksFilterUrl = filterUrl;
            ExtractLinksCrawlerState = EnumCrawlerState.Busy;
            ExtractLinksCrawlLevels = crawlLevels;

            _extractLinksThread.Reset();
            ExtractLinksInThread(startingUrl);
            ExtractLinksCrawlerState = EnumCrawlerState.Idle;
        }

        /// <summary>
        /// Runs only when the template is non-null and Validate returns true; otherwise no setting
        /// changes and ExtractedData keeps its previous value. The template and mapped names must
        /// be stored before the first page is queued, because ExtractHtmlTags reads them from every
        /// handler call.
        /// </summary>
        public void ExtractData(string startingUrl, string filterUrl, Template template, List<string> extractMappedNames, int crawlLevels)
        {
            if (template != null && template.Validate())
            {
                TemplateSettings = template;
                ExtractMappedNames = extractMappedNames;
                ExtractDataStartingUrl = startingUrl;
                ExtractDataFilterUrl = filterUrl;
                ExtractDataCrawlerState = EnumCrawlerState.Busy;
                ExtractDataCrawlLevels = crawlLevels;

                _extractDataThread.Reset();
                ExtractDataInThread(startingUrl);
                ExtractDataCrawlerState = EnumCrawlerState.Idle;
            }
        }

        /// <summary>
        /// Marks Stopping, then resets and cancels the links pool. A waiting ExtractLinks call sets
        /// Idle only after its loop sees IsCompleted.
        /// </summary>
        public void ExtractLinksAbort()
        {
            ExtractLinksCrawlerState = EnumCrawlerState.Stopping;

            _extractLinksThread.Reset();

            _extractLinksThread.Cancel();
        }
        /// <summary>
        /// Same sequence for the data pool and the ExtractData call waiting on it.
        /// </summary>
        public void ExtractDataAbort()
        {
            ExtractDataCrawlerState = EnumCrawlerState.Stopping;

            _extractDataThread.Reset();

            _extractDataThread.Cancel();
        }

        /// <summary>
        /// Empties the page list of the current ExtractedData; before any data crawl has completed,
        /// there is nothing to clear.
        /// </summary>
        public void ClearExtratedData()
        {
            if (this.ExtractedData != null)
            {
                this.ExtractedData.PagesList.Clear();
            }
        }
        #endregion


    }
}
