/*
 * Help topics that Utility.ShowHelp can open, from template configuration to purchase.
 */
namespace XSpider.Services
{
    public enum EnumHelpTopic
    {
        ProjectSettings,
        TemplateConfig,
        ExtactData,
        RssFeed,
        Purchase
    }
}
