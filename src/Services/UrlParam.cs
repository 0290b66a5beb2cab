namespace XSpider.Services
{
    /// <summary>
    /// An address queued for one kind of job ("ProcessUrl" or "ExtractData").
    /// </summary>
    public class UrlParam
    {
        private volatile UrlState _state = UrlState.Queued;

        public string Url { get; private set; }
        public string Kind { get; private set; }

        /// <summary>
        /// The pool marks an entry InProcess only after queuing its job, so a job that has already
        /// ended keeps its end state.
        /// </summary>
        public UrlState State
        {
            get { return _state; }
            set
            {
                if (value != UrlState.InProcess || _state == UrlState.Queued)
                {
                    _state = value;
                }
            }
        }

        public UrlParam(string url, string kind)
        {
            Url = url;
            Kind = kind;
        }

        public override string ToString()
        {
            return Url;
        }
    }
}
