namespace XSpider.BO
{
    /// <summary>
    /// An item of the filter editor's type combo.
    /// </summary>
    public class FilterTypeName
    {
        public EnumFilterType Filter { get; private set; }

        public FilterTypeName(EnumFilterType filter)
        {
            Filter = filter;
        }

        public override string ToString()
        {
            return Filter.ToFilterName();
        }
    }
}
