using System;

namespace XSpider.Services
{
    /// <summary>
    /// Store server response in memory.
    /// These instances will be added to a pool.
    /// </summary>
    public class CachedXMLResponse : IComparable<CachedXMLResponse>
    {
        #region Member Variables
        private System.DateTime m_LoadTime;
        private string m_RequestURL;
        private string m_ResponseXML;
        #endregion

        #region Construction
        /// <summary>
        /// Makes a new instance of the CachedRepsonse class.
        /// </summary>
        /// <param name="RequestURL">Request URL.</param>
        /// <param name="ResponseXML">Server response XML.</param>
        public CachedXMLResponse(string RequestURL, string ResponseXML)
        {
            // Local time is captured at construction, and this value alone drives the sort order.
            m_LoadTime = System.DateTime.Now;
            m_RequestURL = RequestURL;
            m_ResponseXML = ResponseXML;
        }
        #endregion

        #region Get/Set Methods
        /// <summary>
        /// Gets the time this response was loaded.
        /// </summary>
        public System.DateTime prop_LoadTime
        {
            get { return m_LoadTime; }
        }

        /// <summary>
        /// Gets the request UTL.
        /// </summary>
        public string prop_RequestURL
        {
            get { return m_RequestURL; }
        }

        /// <summary>
        /// Gets the server response XML.
        /// </summary>
        public string prop_ResponseXML
        {
            get { return m_ResponseXML; }
        }
        #endregion

        #region IComparable<CachedRepsonse> Members

        /// <summary>
        /// Sorts CachedResponses based on the time loaded.
        /// Descending sort.
        /// </summary>
        /// <param name="other">Response to compare.</param>
        /// <returns>Integer representing sort order.</returns>
        public int CompareTo(CachedXMLResponse other)
        {
            // Reporting this instance as smaller places a null after every cached response when
            // sorted.
            if (other == null)
                return (-1);

            // Negating the time comparison puts the newest response first; an entry loaded at
            // 10:05 sorts before one loaded at 10:00. DateTime.CompareTo returns only -1, 0 or 1,
            // so negating it cannot overflow.
            return ( -this.prop_LoadTime.CompareTo( other.prop_LoadTime ) );
        }

        #endregion
    }
}
