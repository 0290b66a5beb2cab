using System.Collections.Generic;

namespace XSpider.BO
{
    /// <summary>
    /// A named value of the template; its filters are stored under its Id.
    /// </summary>
    public class MappedName
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<TemplateFilter> Filters { get; set; }

        public MappedName()
        {
            Name = string.Empty;
            Filters = new List<TemplateFilter>();
        }
    }
}
