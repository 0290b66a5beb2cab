/*
 * Keeps every template filter in one XML file in the executable's folder. Each call reads the
 * whole list, works on it in memory and, for saves and deletes, writes the whole list back.
 * Current creates one instance on first use and hands it out after that. A filter is linked to its
 * mapped name only through MappingId, and Id is the key that save and delete match on.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using XSpider.BO;

namespace XSpider.Data
{
    /// <summary>
    /// Stores the template filters in one XML file beside the executable.
    /// </summary>
    public class SettingsManager
    {
        private static SettingsManager _current = null;

        /// <summary>
        /// The root element is named filters; this one serializer both reads and writes, so the
        /// file layout follows the serialized List&lt;TemplateFilter&gt;.
        /// </summary>
        private XmlSerializer _serializer = new XmlSerializer(typeof(List<TemplateFilter>), new XmlRootAttribute("filters"));

        public static SettingsManager Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new SettingsManager();
                }
                return _current;
            }
        }

        public string FileName
        {
            get { return string.Format(@"{0}\{1}", Path.GetDirectoryName(Application.ExecutablePath), "XSpider.settings.xml"); }
        }

        /// <summary>
        /// The filters of one mapped name, in chain order.
        /// </summary>
        public List<TemplateFilter> GetTemplateFiltersByMappingId(int mappingId)
        {
            // Sort uses TemplateFilter.CompareTo, which orders by Id, so the chain comes back in
            // the order its filters were first stored.
            List<TemplateFilter> filters = Load().FindAll(f => f.MappingId == mappingId);
            filters.Sort();
            return filters;
        }

        /// <summary>
        /// Replaces the stored filter with the same Id, or adds the filter under a new Id when its Id
        /// is 0.
        /// </summary>
        public void SaveTemplateFilter(TemplateFilter filter)
        {
            List<TemplateFilter> filters = Load();
            int index = filters.FindIndex(f => f.Id == filter.Id);
            // An Id of 0, or an Id not found in the file, takes the add branch and is given a
            // fresh Id rather than keeping its own.
            if (filter.Id > 0 && index >= 0)
            {
                filters[index] = filter;
            }
            else
            {
                int newId = 0;
                // The new Id is one above the largest stored Id: with Ids 1, 2 and 5 the filter
                // gets 6, and with no filters it gets 1. Freed Ids below the maximum are not
                // reused.
                filters.ForEach(f => newId = System.Math.Max(newId, f.Id));
                filter.Id = newId + 1;
                filters.Add(filter);
            }
            Save(filters);
        }

        public void DeleteTemplateFilter(int id)
        {
            List<TemplateFilter> filters = Load();
            // An unknown id removes nothing, but the file is still rewritten.
            filters.RemoveAll(f => f.Id == id);
            Save(filters);
        }

        private List<TemplateFilter> Load()
        {
            // With no file yet there are no filters; the first save creates the file.
            if (!File.Exists(FileName))
            {
                return new List<TemplateFilter>();
            }

            using (FileStream stream = File.OpenRead(FileName))
            {
                return (List<TemplateFilter>) _serializer.Deserialize(stream);
            }
        }

        private void Save(List<TemplateFilter> filters)
        {
            // File.Create replaces any earlier content before the new list is written.
            using (FileStream stream = File.Create(FileName))
            {
                _serializer.Serialize(stream, filters);
            }
        }
    }
}
