/*
 * Holds one page's path and its tag list, mapped for XmlSerializer as a "path" attribute and a
 * "tags" array of "tag" elements, and can render itself as an XML string. ToXml returns an empty
 * string if serialization throws.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace XSpider.BO
{
    public class PageTags
    {
        [XmlAttribute("path")]
        public string Url;

        [XmlArray(ElementName = "tags", IsNullable = true)]
        [XmlArrayItem("tag", typeof(TagItem))]
        public List<TagItem> TagItemCollection;

        /// <summary>
        /// Starting with an empty list rather than null lets callers add tags at once. An object
        /// with no tags then serializes an empty tags element.
        /// </summary>
        public PageTags()
        {
            Url = string.Empty;
            TagItemCollection = new List<TagItem>();
        }

        public override string ToString()
        {
            return Url;
        }

        public string ToXml()
        {
            string xml = string.Empty;

            XmlSerializer xs = new XmlSerializer(typeof(PageTags));

            using (MemoryStream ms = new MemoryStream())
            {
                try
                {
                    xs.Serialize(ms, this);
                    using (StreamReader sr = new StreamReader(ms))
                    {
                        // Serialize leaves the stream at its end, so it must be rewound first.
                        // Without this, ReadToEnd would return an empty string.
                        ms.Seek(0, SeekOrigin.Begin);
                        xml = sr.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                }
            }

            return xml;
        }
    }
}
