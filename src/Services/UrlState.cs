/*
 * Life of a queued address: Queued, InProcess, then Completed or Canceled.
 */
namespace XSpider.Services
{
    public enum UrlState
    {
        Queued,
        InProcess,
        Completed,
        Canceled
    }
}
