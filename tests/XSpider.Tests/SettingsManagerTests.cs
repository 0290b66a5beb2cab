/*
 * Checks how SettingsManager stores template filters per mapping Id. Each test starts from a
 * deleted settings file, so Ids begin at 1.
 */
using System.IO;
using System.Linq;
using XSpider.BO;
using XSpider.Data;
using Xunit;

namespace XSpider.Tests
{
    public class SettingsManagerTests
    {
        private readonly SettingsManager settings = SettingsManager.Current;

        public SettingsManagerTests()
        {
            File.Delete(settings.FileName);
        }

        [Fact]
        public void FiltersAreStoredPerMappingInIdOrder()
        {
            TemplateFilter first = new TemplateFilter { Value = "a" }, second = new TemplateFilter { Value = "b" }, other = new TemplateFilter { Value = "c" };
            second.Update(5);
            first.Update(5);
            other.Update(6);

            // Ids follow the order of the Update calls across all mappings, not per mapping:
            // second is stored first and gets 1.
            Assert.Equal(new[] { 1, 2, 3 }, new[] { second.Id, first.Id, other.Id });
            // The filters of a mapping come back in Id order, so "b" comes before "a"; an unknown
            // mapping gives an empty list.
            Assert.Equal(new[] { "b", "a" }, settings.GetTemplateFiltersByMappingId(5).Select(f => f.Value));
            Assert.Equal(new[] { "c" }, settings.GetTemplateFiltersByMappingId(6).Select(f => f.Value));
            Assert.Empty(settings.GetTemplateFiltersByMappingId(7));
        }

        [Fact]
        public void UpdateReplacesTheStoredFilterAndDeleteRemovesIt()
        {
            TemplateFilter filter = new TemplateFilter { Value = "a" };
            filter.Update(5);
            new TemplateFilter { Value = "b" }.Update(5);

            filter.Value = "changed";
            filter.FilterType = EnumFilterType.XPath_Expression;
            // Update on a filter that already has an Id replaces its stored entry instead of
            // adding one.
            filter.Update(5);
            TemplateFilter stored = settings.GetTemplateFiltersByMappingId(5)[0];
            Assert.Equal(new object[] { 1, "changed", EnumFilterType.XPath_Expression }, new object[] { stored.Id, stored.Value, stored.FilterType });
            Assert.Equal(2, settings.GetTemplateFiltersByMappingId(5).Count);

            settings.DeleteTemplateFilter(1);
            Assert.Equal(new[] { 2 }, settings.GetTemplateFiltersByMappingId(5).Select(f => f.Id));

            // The next new Id follows the largest stored one.
            TemplateFilter added = new TemplateFilter();
            added.Update(5);
            Assert.Equal(3, added.Id);
        }
    }
}
