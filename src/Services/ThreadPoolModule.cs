/*
 * Queues URL jobs onto the .NET thread pool, either to extract page data or to process a URL's
 * links, while tracking each URL's state and collecting extracted pages. Two lazily created
 * instances, Current and Second, each own a URL list, a result store and a list of done events.
 * Reset must run before queuing, because it copies MaxJobCount into the per-run limit that both
 * queue methods check; until then that limit is zero and nothing is queued. Jobs get delegates
 * back into this class: extraction results are appended under a lock, link processing raises
 * UrlProcessed, and KeepAlive reports whether Cancel has been called.
 */
using System.Collections.Generic;
using System.Threading;
using XSpider.BO;

namespace XSpider.Services
{
    public class ThreadPoolModule
    {
        private const int TIMER_PERIOD = 2000;

        #region EVENTS

        /// <summary>
        /// Raised through OnProcessComplete, the completion handler given to every ProcessUrl job.
        /// </summary>
        public event UrlParamEventHandler UrlProcessed;
        public void OnUrlProcessed(UrlParamEventArgs e)
        {
            if (UrlProcessed != null)
                UrlProcessed(this, e);
        }
        /// <summary>
        /// Null results are dropped. The lock on _extractedData matches the one in Reset, so
        /// appends from concurrent jobs never race with clearing.
        /// </summary>
        public void OnExtractComplete(PageTags pageTags)
        {
            if (pageTags != null)
            {
                lock (_extractedData)
                {
                    _extractedData.PagesList.Add(pageTags);
                }
            }
        }
        public void OnProcessComplete(UrlParam urlParam)
        {
            OnUrlProcessed(new UrlParamEventArgs(urlParam));
        }

        #endregion

        #region PROPERTIES

        public int MaxJobCount { get; set; }
        /// <summary>
        /// Reading returns the pool's maximum worker threads, but assigning sets the pool's minimum
        /// worker threads (plus four completion-port threads), and it applies to the whole process,
        /// not just this instance.
        /// </summary>
        public int MaxThreadCount 
        { 
            get 
            { 
                int workerThreads, completionPortThreads;
                ThreadPool.GetMaxThreads(out workerThreads, out completionPortThreads);
                return workerThreads;
            }
            set
            {
                ThreadPool.SetMinThreads(value, 4);
            }
        }
        /// <summary>
        /// Passed as the work-item state to every queued job; it returns false from Cancel until
        /// the next Reset.
        /// </summary>
        public bool KeepAlive()
        {
            return !_isCanceled;
        }
        public ExtractedData ExtractedData { get { return _extractedData; } }
        public UrlParams URLs { get { return _urlParams; } }

        #endregion

        #region INSTANCE OBJECTS

        private UrlParams _urlParams = null;
        private ExtractedData _extractedData = null;
        /// <summary>
        /// Holds one unsignaled event per job that got as far as being queued; it is emptied only
        /// by Reset.
        /// </summary>
        private List<ManualResetEvent> _eventsDone = null;

        private bool _isCanceled = false;
        private KeepAliveDelegate _keepAliveHandler = null;
        private ExtractCompleteDelegate _extractCompleteHandler = null;
        public ProcessCompleteDelegate _processCompleteHandler = null;
        /// <summary>
        /// Counts jobs queued since the last Reset and is never decremented here, so _maxJobCount
        /// caps jobs per run rather than concurrent jobs. For example, with MaxJobCount 100, the
        /// 101st call does nothing until Reset.
        /// </summary>
        private int _currentJobCount = 0;
        private int _maxJobCount = 0;
        /// <summary>
        /// Each instance is created on first access of its property.
        /// </summary>
        private static ThreadPoolModule _current = null;
        private static ThreadPoolModule _second = null;

        #endregion

        #region CONSTRUCTOR

        private ThreadPoolModule()
        {
            _urlParams = new UrlParams();
            _extractedData = new ExtractedData();
            _eventsDone = new List<ManualResetEvent>();

            _extractCompleteHandler = new ExtractCompleteDelegate(OnExtractComplete);
            _processCompleteHandler = new ProcessCompleteDelegate(OnProcessComplete);
            _keepAliveHandler = new KeepAliveDelegate(KeepAlive);
            // Each construction adjusts the process-wide pool minimum.
            MaxThreadCount = 15;
        }
        public static ThreadPoolModule Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new ThreadPoolModule();
                }
                return _current;
            }
        }
        public static ThreadPoolModule Second
        {
            get
            {
                if (_second == null)
                {
                    _second = new ThreadPoolModule();
                }
                return _second;
            }
        }
        #endregion

        private void OnTimerCallback(object stateInfo)
        {

        }

        /// <summary>
        /// Marks every tracked URL Canceled under the list lock, then sets the flag that makes both
        /// queue methods ignore new URLs.
        /// </summary>
        public void Cancel()
        {
            lock (_urlParams)
            {
                for (int i = _urlParams.Count - 1; i >= 0; i--)
                {
                    _urlParams[i].State = UrlState.Canceled;
                }
            }
            _isCanceled = true;// For all threads
        }

        /// <summary>
        /// Clears per-run state, locking _urlParams before _eventsDone, the same order the queue
        /// methods use.
        /// </summary>
        public void Reset()
        {
            _currentJobCount = 0;
            _maxJobCount = MaxJobCount;
            _isCanceled = false;// For all threads
            lock (_urlParams)
            {
                _urlParams.Clear();
                lock (_eventsDone)
                {
                    _eventsDone.Clear();
                }
            }
            lock (_extractedData)
            {
                _extractedData.PagesList.Clear();
            }
        }

        /// <summary>
        /// True when no URL is InProcess, so an empty list or one holding only Canceled URLs counts
        /// as complete.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                bool result = true;
                lock (_urlParams)
                {
                    result = !_urlParams.Exists(p => p.State == UrlState.InProcess);
                }
                return result;                
            }
        }

        #region THREADPOOL

        private void JobAdded()
        {
            Interlocked.Increment(ref _currentJobCount);
        }

        /// <summary>
        /// Nothing is queued for an empty URL, after Cancel, or before Reset has set a positive
        /// limit. Checking and incrementing the count both happen inside the _urlParams lock, so
        /// concurrent callers cannot exceed the limit.
        /// </summary>
        public void ExtractData(string url, ExtractDataDelegate extractHandler, int startDelay)
        {
            if(!string.IsNullOrEmpty(url) && !_isCanceled && _maxJobCount > 0)
            {
                lock (_urlParams)
                {
                    // Duplicates are keyed on URL plus the "ExtractData" tag, so the same URL can
                    // still be queued once by ProcessUrl.
                    if (_currentJobCount < _maxJobCount && !_urlParams.Exists(url, "ExtractData"))
                    {                        
                        UrlProcessJob processJob = null;
                        ManualResetEvent eventDone = null;
                        UrlParam urlParam = new UrlParam(url, "ExtractData");
                                    
                        // The URL is recorded before queuing, so if queuing fails it stays listed,
                        // which blocks retries, while keeping its initial state and not being
                        // counted.
                        _urlParams.Add(urlParam);                            
                        
                        eventDone = new ManualResetEvent(false);
                        lock(_eventsDone)
                        {
                            _eventsDone.Add(eventDone);
                        }
                        processJob = new UrlProcessJob(urlParam, 
                                                       eventDone, startDelay, 
                                                       extractHandler, 
                                                       _extractCompleteHandler);                        

                        // Only a successful queue marks the URL InProcess and uses up a job slot.
                        if (ThreadPool.QueueUserWorkItem(new WaitCallback(processJob.Process), _keepAliveHandler))
                        {
                            urlParam.State = UrlState.InProcess;
                            JobAdded();
                        }
                        
                    }
                }
            }          
        }

        /// <summary>
        /// Mirrors ExtractData but uses the "ProcessUrl" tag and a link handler, and finished jobs
        /// are reported through UrlProcessed instead of being added to ExtractedData.
        /// </summary>
        public void ProcessUrl(string url, ExtractLinksDelegate extractLinksHandler, int startDelay)
        {
            if (!string.IsNullOrEmpty(url) && !_isCanceled && _maxJobCount > 0)
            {
                lock (_urlParams)
                {
                    if (_currentJobCount < _maxJobCount && !_urlParams.Exists(url, "ProcessUrl"))
                    {
                        UrlProcessJob processJob = null;
                        ManualResetEvent eventDone = null;
                        UrlParam urlParam = new UrlParam(url, "ProcessUrl");

                        _urlParams.Add(urlParam);

                        eventDone = new ManualResetEvent(false);
                        lock (_eventsDone)
                        {
                            _eventsDone.Add(eventDone);
                        }
                        processJob = new UrlProcessJob(urlParam, 
                                                       eventDone, startDelay,
                                                       extractLinksHandler,
                                                       _processCompleteHandler);

                        if (ThreadPool.QueueUserWorkItem(new WaitCallback(processJob.Process), _keepAliveHandler))
                        {
                            urlParam.State = UrlState.InProcess;
                            JobAdded();
                        }

                    }
                }
            }
        }

        #endregion
    }
}
