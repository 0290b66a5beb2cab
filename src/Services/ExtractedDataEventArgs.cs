/*
 * Event data and handler type that hand one page's extracted tags, as PageTags, to listeners such
 * as the template form.
 */
using System;
using XSpider.BO;

namespace XSpider.Services
{
    public delegate void ExtractedDataEventHandler(object sender, ExtractedDataEventArgs e);

    public class ExtractedDataEventArgs : EventArgs
    {
        public PageTags PageTags { get; private set; }

        public ExtractedDataEventArgs(PageTags pageTags)
        {
            PageTags = pageTags;
        }
    }
}
