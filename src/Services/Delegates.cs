using XSpider.BO;

namespace XSpider.Services
{
    /// <summary>
    /// Tells a queued job whether the crawl still goes on.
    /// </summary>
    public delegate bool KeepAliveDelegate();

    public delegate void ExtractCompleteDelegate(PageTags pageTags);

    public delegate void ProcessCompleteDelegate(UrlParam urlParam);

    public delegate PageTags ExtractDataDelegate(string url, int startDelay);

    public delegate void ExtractLinksDelegate(string url, int startDelay);
}
