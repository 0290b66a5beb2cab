using System.Collections.Generic;

namespace XSpider.BO
{
    /// <summary>
    /// The mapped names whose filters extract the values of each page.
    /// </summary>
    public class Template
    {
        public List<MappedName> MappedNames { get; private set; }

        public Template()
        {
            MappedNames = new List<MappedName>();
        }

        /// <summary>
        /// A template is usable when it has mapped names, each with a name and a filter list.
        /// </summary>
        public bool Validate()
        {
            return MappedNames.Count > 0
                && MappedNames.TrueForAll(m => m != null && !string.IsNullOrEmpty(m.Name) && m.Filters != null);
        }
    }
}
