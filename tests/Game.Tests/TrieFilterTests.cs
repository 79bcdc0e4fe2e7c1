/*
 * Builds a TrieFilter with a shorter key and a longer key that share a prefix, a single-character
 * key and an empty key. It then checks matching, finding and replacing on text and on empty input.
 */
using FilterTest;
using Xunit;

namespace Game.Tests
{
    public class TrieFilterTests
    {
        private static TrieFilter NewFilter()
        {
            var filter = new TrieFilter();
            filter.AddKey("坏蛋");
            filter.AddKey("坏蛋头");
            filter.AddKey("骂");
            // The empty key is added too, and the empty-text test shows it does not make an empty
            // string count as a match.
            filter.AddKey("");
            return filter;
        }

        [Fact]
        public void FindsAndReplacesTheWordsGiven()
        {
            var filter = NewFilter();
            const string text = "你这个坏蛋头别骂人";

            Assert.True(filter.HasBadWord(text));
            Assert.True(filter.HasBadWord("别骂"));
            Assert.False(filter.HasBadWord("好人好事"));
            // FindOne returns the first key that matches, the shorter prefix key, not the longer
            // key that also matches.
            Assert.Equal("坏蛋", filter.FindOne(text));
            Assert.Equal("骂", filter.FindOne("别骂"));
            // FindAll lists every match in text order, including both of the overlapping keys.
            Assert.Equal(new[] { "坏蛋", "坏蛋头", "骂" }, filter.FindAll(text));
            // Replace masks the longest match. The three-character key becomes "***" and the
            // single character becomes "*", so the text keeps its length.
            Assert.Equal("你这个***别*人", filter.Replace(text, '*'));
        }

        [Fact]
        public void AnEmptyTextHasNothingToFind()
        {
            var filter = NewFilter();

            Assert.False(filter.HasBadWord(""));
            // On empty input, FindOne returns string.Empty, not null.
            Assert.Equal(string.Empty, filter.FindOne(""));
            Assert.Empty(filter.FindAll(""));
            Assert.Equal("", filter.Replace("", '*'));
        }
    }
}
