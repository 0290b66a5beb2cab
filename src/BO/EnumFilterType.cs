/*
 * Kinds of filter a template filter can run; ToFilterName gives each its editor text.
 */
namespace XSpider.BO
{
    public enum EnumFilterType
    {
        Simple_Extraction,
        Simple_Replace,
        XPath_Expression,
        Regular_Expression
    }
}
