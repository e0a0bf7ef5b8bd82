/*
 * Tests the immutable case-insensitive tag set: comma parsing with backslash escapes, adding and
 * removing that return the same instance when nothing changes, and rejection of empty tags.
 */
using System;
using Xunit;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Tests
{
    public class TagsCollectionTests
    {
        [Fact]
        public void ParseSplitsOnUnescapedCommasAndToStringEscapesThem()
        {
            var tags = TagsCollection.Parse(@"a\,b,c,,C");

            // "a\,b" keeps its escaped comma, the empty group between commas is dropped, and "C"
            // repeats "c" ignoring case, so two tags remain.
            Assert.Equal(new[] { "a,b", "c" }, tags);
            Assert.Equal(@"a\,b,c", tags.ToString());
            // Null parses to the shared Empty instance.
            Assert.Same(TagsCollection.Empty, TagsCollection.Parse(null));
        }

        [Fact]
        public void AddRemoveAndContainsIgnoreCase()
        {
            var tags = new TagsCollection("Alpha");

            // Add returns a new collection and leaves the original unchanged, and adding a tag
            // already present in any case returns the same instance.
            var added = tags.Add("beta");
            Assert.Equal(new[] { "Alpha", "beta" }, added);
            Assert.Same(added, added.Add("BETA"));
            Assert.True(added.Contains("ALPHA"));
            Assert.False(tags.Contains("beta"));

            var removed = added.Remove("alpha");
            Assert.Equal(new[] { "beta" }, removed);
            // Removing a tag that isn't present also returns the same instance.
            Assert.Same(removed, removed.Remove("gamma"));
        }

        [Fact]
        public void AddManyAddsOnlyNewTags()
        {
            var tags = new TagsCollection("a");

            // TryAddMany returns false with a null out value when every tag is already present.
            Assert.False(tags.TryAddMany(new[] { "A", "a" }, out var unchanged));
            Assert.Null(unchanged);
            // Only the first of "B" and "b" is added and "A" is already present, so the result is
            // a and b, compared ignoring case.
            Assert.Equal(new[] { "a", "b" }, tags.AddMany("B", "b", "A").AddMany("b"), StringComparer.OrdinalIgnoreCase);
        }

        [Fact]
        public void RejectsEmptyTag()
        {
            // A null or empty tag throws ArgumentNullException in the constructor, Add, Remove and
            // AddMany, while Contains just returns false.
            Assert.Throws<ArgumentNullException>(() => new TagsCollection("a", ""));
            Assert.Throws<ArgumentNullException>(() => TagsCollection.Empty.Add(null));
            Assert.Throws<ArgumentNullException>(() => TagsCollection.Empty.Remove(""));
            Assert.Throws<ArgumentNullException>(() => TagsCollection.Empty.AddMany("a", ""));
            Assert.False(TagsCollection.Empty.Contains(""));
        }
    }
}
