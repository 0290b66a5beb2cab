/*
 * A list of queued addresses; Exists matches only when both address and job kind are equal,
 * compared case-sensitively.
 */
using System.Collections.Generic;

namespace XSpider.Services
{
    public class UrlParams : List<UrlParam>
    {
        public bool Exists(string url, string kind)
        {
            return Exists(p => p.Url == url && p.Kind == kind);
        }
    }
}
