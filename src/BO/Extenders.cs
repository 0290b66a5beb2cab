/*
 * Extension helpers that join strings with a delimiter and turn a filter type into the text the
 * filter editor shows.
 */
using System.Collections.Generic;

namespace XSpider.BO
{
    public static class Extenders
    {
        public static string ToDelimitedString(this IEnumerable<string> items, string delimiter)
        {
            // An empty sequence gives an empty string, and null items are written as empty text.
            return string.Join(delimiter, items);
        }

        /// <summary>
        /// The text that the filter editor shows for a filter type.
        /// </summary>
        public static string ToFilterName(this EnumFilterType filterType)
        {
            switch (filterType)
            {
                case EnumFilterType.Simple_Replace:
                    return "Replace Html Tags";
                case EnumFilterType.XPath_Expression:
                    return "XPath Expression";
                case EnumFilterType.Regular_Expression:
                    return "Regular Expression";
                // Simple_Extraction and any value outside the enum both land here and show as
                // Simple.
                default:
                    return "Simple";
            }
        }
    }
}
