/*
 * Wraps one queued address as a thread-pool work item. The constructor used picks the job: the
 * data job keeps an extract handler whose PageTags go to a completion handler, and the link job
 * keeps a link handler followed by a completion handler that gets the UrlParam. Process sleeps the
 * start delay, asks the KeepAliveDelegate passed as state whether to go on, then runs the chosen
 * pair. In every case it marks the entry Completed unless it was Canceled, and signals the done
 * event.
 */
using System.Threading;
using XSpider.BO;

namespace XSpider.Services
{
    /// <summary>
    /// One queued address: Process is the pool's work item.
    /// </summary>
    public class UrlProcessJob
    {
        private UrlParam _urlParam;
        private ManualResetEvent _eventDone;
        /// <summary>
        /// Milliseconds slept before the work starts; the same value is passed on to the handler.
        /// </summary>
        private int _startDelay;
        private ExtractDataDelegate _extractHandler;
        private ExtractCompleteDelegate _extractCompleteHandler;
        private ExtractLinksDelegate _extractLinksHandler;
        private ProcessCompleteDelegate _processCompleteHandler;

        /// <summary>
        /// Shared by both public constructors, each of which then sets its own handler pair.
        /// </summary>
        private UrlProcessJob(UrlParam urlParam, ManualResetEvent eventDone, int startDelay)
        {
            _urlParam = urlParam;
            _eventDone = eventDone;
            _startDelay = startDelay;
        }

        public UrlProcessJob(UrlParam urlParam, ManualResetEvent eventDone, int startDelay,
                             ExtractDataDelegate extractHandler, ExtractCompleteDelegate extractCompleteHandler)
            : this(urlParam, eventDone, startDelay)
        {
            _extractHandler = extractHandler;
            _extractCompleteHandler = extractCompleteHandler;
        }

        public UrlProcessJob(UrlParam urlParam, ManualResetEvent eventDone, int startDelay,
                             ExtractLinksDelegate extractLinksHandler, ProcessCompleteDelegate processCompleteHandler)
            : this(urlParam, eventDone, startDelay)
        {
            _extractLinksHandler = extractLinksHandler;
            _processCompleteHandler = processCompleteHandler;
        }

        /// <summary>
        /// Waits the start delay, then runs the handler and hands its result on unless the
        /// KeepAliveDelegate given as state says the crawl was canceled.
        /// </summary>
        public void Process(object state)
        {
            try
            {
                Thread.Sleep(_startDelay);

                KeepAliveDelegate keepAlive = state as KeepAliveDelegate;
                // A state that is null or not a KeepAliveDelegate counts as still alive, so the
                // handlers run.
                if (keepAlive == null || keepAlive())
                {
                    // A set _extractHandler means the data constructor was used; otherwise the
                    // link pair is called.
                    if (_extractHandler != null)
                    {
                        PageTags pageTags = _extractHandler(_urlParam.Url, _startDelay);
                        _extractCompleteHandler(pageTags);
                    }
                    else
                    {
                        _extractLinksHandler(_urlParam.Url, _startDelay);
                        _processCompleteHandler(_urlParam);
                    }
                }
            }
            finally
            {
                // A Canceled mark is kept so an aborted address stays reported as such; the State
                // setter on its own only guards InProcess.
                if (_urlParam.State != UrlState.Canceled)
                {
                    _urlParam.State = UrlState.Completed;
                }
                // This runs even when a handler throws, so the exception still propagates, but a
                // thread waiting on the event is released.
                _eventDone.Set();
            }
        }
    }
}
