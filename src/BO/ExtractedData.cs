using System.Collections.Generic;

namespace XSpider.BO
{
    /// <summary>
    /// The pages that a data crawl extracted.
    /// </summary>
    public class ExtractedData
    {
        public List<PageTags> PagesList { get; private set; }

        public ExtractedData()
        {
            PagesList = new List<PageTags>();
        }
    }
}
