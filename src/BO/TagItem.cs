using System.Collections.Generic;
using System.Xml.Serialization;

namespace XSpider.BO
{
    /// <summary>
    /// One named value of a page, serialized as a tag inside PageTags' tags list.
    /// </summary>
    public class TagItem
    {
        [XmlAttribute("name")]
        public string Name;

        [XmlArray(ElementName = "values")]
        [XmlArrayItem("value")]
        public List<string> Values;

        public TagItem()
        {
            Name = string.Empty;
            Values = new List<string>();
        }
    }
}
