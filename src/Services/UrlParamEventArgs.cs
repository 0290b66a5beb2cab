/*
 * Event data and handler type that report one processed queued address, as the template form
 * receives for link crawls.
 */
using System;

namespace XSpider.Services
{
    public delegate void UrlParamEventHandler(object sender, UrlParamEventArgs e);

    public class UrlParamEventArgs : EventArgs
    {
        public UrlParam UrlParam { get; private set; }

        public UrlParamEventArgs(UrlParam urlParam)
        {
            UrlParam = urlParam;
        }
    }
}
