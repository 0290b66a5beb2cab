using System;
using XSpider.Data;

namespace XSpider.BO
{
    /// <summary>
    /// One filter of a mapped name's chain. Filters run in the order of their Id, the order in
    /// which they were first stored.
    /// </summary>
    public class TemplateFilter : IComparable<TemplateFilter>
    {
        public int Id { get; set; }
        public int MappingId { get; set; }
        public EnumFilterType FilterType { get; set; }
        public string Value { get; set; }
        public string ValueExt { get; set; }
        public string ReplaceValue { get; set; }
        public bool IsValueExtLast { get; set; }
        public bool KeepMachingTags { get; set; }
        public bool IsTakeAll { get; set; }
        public bool IsTakeRangeToLast { get; set; }
        public int TakeRangeFrom { get; set; }
        public int TakeRangeTo { get; set; }
        public bool Selected { get; set; }

        public TemplateFilter()
        {
            FilterType = EnumFilterType.Simple_Extraction;
            Value = string.Empty;
            ValueExt = string.Empty;
            ReplaceValue = string.Empty;
            IsTakeAll = true;
            IsTakeRangeToLast = true;
            TakeRangeFrom = 1;
            TakeRangeTo = 1;
        }

        /// <summary>
        /// Stores the filter under the mapped name; a new filter gets its Id here.
        /// </summary>
        public void Update(int mappingId)
        {
            MappingId = mappingId;
            SettingsManager.Current.SaveTemplateFilter(this);
        }

        public int CompareTo(TemplateFilter other)
        {
            if (other == null)
                return 1;

            return Id.CompareTo(other.Id);
        }

        public override string ToString()
        {
            string take = IsTakeAll ? "All" : string.Format("{0} - {1}", TakeRangeFrom, IsTakeRangeToLast ? "Last" : TakeRangeTo.ToString());
            return string.Format("{0}: {1} | {2} [{3}]", FilterType.ToFilterName(), Value, ValueExt, take);
        }
    }
}
