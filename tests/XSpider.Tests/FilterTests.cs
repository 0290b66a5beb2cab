/*
 * Checks WebSiteCrawler.ExecuteFilter on single TemplateFilter values built in code: one test per
 * filter type, plus take ranges and white space. Each case feeds a short page source and compares
 * the returned text, so the worked values here pin down how markers, ranges and separators behave.
 */
using XSpider.BO;
using XSpider.Services;
using Xunit;

namespace XSpider.Tests
{
    public class FilterTests
    {
        private static string Run(TemplateFilter filter, string pageSource)
        {
            return WebSiteCrawler.Current.ExecuteFilter(filter, pageSource);
        }

        private static TemplateFilter Filter(EnumFilterType type, string value, string valueExt = "")
        {
            return new TemplateFilter { FilterType = type, Value = value, ValueExt = valueExt };
        }

        [Fact]
        public void SimpleExtractionTakesTheTextBetweenTheMarkers()
        {
            TemplateFilter filter = Filter(EnumFilterType.Simple_Extraction, "<b>", "</b>");
            // Values are joined by single spaces, and the closing marker matches regardless of
            // case, so in the second page </B> ends the first value.
            Assert.Equal("1 2", Run(filter, "a<b>1</b>x<b>2</b>"));
            Assert.Equal("1", Run(filter, "<b>1</B>2</b>"));

            // IsValueExtLast makes a value run to the last closing marker instead of the first.
            filter.IsValueExtLast = true;
            Assert.Equal("1</B>2", Run(filter, "<b>1</B>2</b>"));

            // Empty segments and segments with no closing marker are dropped.
            filter.IsValueExtLast = false;
            Assert.Equal("", Run(filter, "<b></b><b>open"));

            filter.KeepMachingTags = true;
            // Kept markers keep the empty segment as "<b></b>", which is dropped when the markers
            // are removed.
            Assert.Equal("<b>1</b> <b></b>", Run(filter, "a<b>1</b><b></b>"));

            // Without a closing marker a value runs to the next start marker.
            filter.ValueExt = "";
            Assert.Equal("<b>1 <b>2", Run(filter, "a<b>1<b>2"));
            filter.KeepMachingTags = false;
            Assert.Equal("1 2", Run(filter, "a<b>1<b>2"));
        }

        [Fact]
        public void TakeRangeKeepsTheOneBasedInclusiveRange()
        {
            const string page = "<i> 1 </i><i>2</i><i>3</i><i>4</i><i>5</i>";
            TemplateFilter filter = Filter(EnumFilterType.Simple_Extraction, "<i>", "</i>");
            filter.IsTakeAll = false;
            filter.IsTakeRangeToLast = false;

            filter.TakeRangeFrom = 1;
            filter.TakeRangeTo = 2;
            // Values are trimmed, so " 1 " counts as "1".
            Assert.Equal("1 2", Run(filter, page));

            filter.TakeRangeFrom = 2;
            filter.TakeRangeTo = 9;
            // A To past the fifth value stops at the end.
            Assert.Equal("2 3 4 5", Run(filter, page));

            filter.TakeRangeFrom = 4;
            filter.TakeRangeTo = 2;
            // A To below From is ignored, and the range runs to the last value.
            Assert.Equal("4 5", Run(filter, page));

            filter.TakeRangeFrom = 2;
            filter.TakeRangeTo = 3;
            filter.IsTakeRangeToLast = true;
            // IsTakeRangeToLast ignores the To of 3.
            Assert.Equal("2 3 4 5", Run(filter, page));

            filter.TakeRangeFrom = 6;
            // A From past the last value yields an empty result.
            Assert.Equal("", Run(filter, page));

            // XPath results take the range too.
            TemplateFilter xpath = Filter(EnumFilterType.XPath_Expression, "//li");
            xpath.IsTakeAll = false;
            xpath.IsTakeRangeToLast = false;
            xpath.TakeRangeFrom = 2;
            xpath.TakeRangeTo = 2;
            Assert.Equal("b", Run(xpath, "<ul><li>a</li><li>b</li><li>c</li></ul>"));
        }

        [Fact]
        public void ReplaceSwapsTheTextOrTheRangeBetweenTheMarkers()
        {
            TemplateFilter filter = Filter(EnumFilterType.Simple_Replace, "<br>");
            filter.ReplaceValue = "/";
            // The replacement is made, and the result is trimmed of its outer spaces.
            Assert.Equal("a/b", Run(filter, " a<br>b "));

            filter = Filter(EnumFilterType.Simple_Replace, "<i>", "</i>");
            // With two markers, each span from a start marker through a closing one, matched
            // regardless of case, is removed; "<i>open" stays because no closing marker follows
            // it.
            Assert.Equal("ab c<i>open", Run(filter, "a<i>x</I>b c<i>open"));
        }

        [Fact]
        public void XPathGivesTheTextOfEachMatchAndNothingForABadExpression()
        {
            Assert.Equal("a b", Run(Filter(EnumFilterType.XPath_Expression, "//li"), "<ul><li>a</li><li>b</li></ul>"));
            // An invalid expression gives an empty result instead of an exception.
            Assert.Equal("", Run(Filter(EnumFilterType.XPath_Expression, "//["), "<ul><li>a</li></ul>"));
        }

        [Fact]
        public void RegexExtractsWithTakeAllAndRemovesOtherwise()
        {
            TemplateFilter filter = Filter(EnumFilterType.Regular_Expression, @"\d+|ab");
            Assert.Equal("12345", Run(filter, "a12 b345 ab"));

            // With IsTakeAll off, the matches are removed and the rest is returned, trailing space
            // included.
            filter.IsTakeAll = false;
            Assert.Equal("a b ", Run(filter, "a12 b345 ab"));

            // An invalid pattern also gives an empty result.
            Assert.Equal("", Run(Filter(EnumFilterType.Regular_Expression, "("), "a1"));
        }

        [Fact]
        public void LineBreaksAndTabsBecomeSingleSpaces()
        {
            TemplateFilter filter = Filter(EnumFilterType.Simple_Replace, "x");
            // The value x does not occur, so only the white space changes: CR LF, a tab and a
            // double space each become one space.
            Assert.Equal("a b c d", Run(filter, "a\r\nb\tc  d"));
        }
    }
}
