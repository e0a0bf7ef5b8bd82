/*
 * Tests the three-part version value: parsing and its failures, the packed long key, conversions
 * from string, long and System.Version, ordering, and range checks on parts and keys.
 */
using System;
using Xunit;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Tests
{
    public class SignificantVersionTests
    {
        [Fact]
        public void ParseReadsThreePartsAndIgnoresFourth()
        {
            var version = SignificantVersion.Parse("1.2.3.4");

            Assert.Equal((1, 2, 3), (version.Major, version.Minor, version.Patch));
            // The key packs the parts in base 10,000: 1·100,000,000 + 2·10,000 + 3 = 100,020,003;
            // the fourth group is dropped.
            Assert.Equal(100_020_003L, version.VersionKey);
            Assert.Equal("1.2.3", version.ToString());
        }

        [Fact]
        public void TryParseReportsSuccessAndFailure()
        {
            Assert.True(SignificantVersion.TryParse("10.0.7", out var parsed));
            Assert.Equal(new SignificantVersion(10, 0, 7), parsed);

            // Two groups aren't enough, so parsing fails and the out value is Empty.
            Assert.False(SignificantVersion.TryParse("1.2", out var failed));
            Assert.Equal(SignificantVersion.Empty, failed);
        }

        [Fact]
        public void ConvertsFromStringLongAndSystemVersion()
        {
            SignificantVersion fromString = "1.2.3";
            SignificantVersion fromLong = 100_020_003L;
            // Converting from System.Version keeps Major, Minor and Build and drops Revision.
            SignificantVersion fromVersion = new Version(1, 2, 3, 4);

            Assert.Equal(fromString, fromLong);
            Assert.Equal(fromString, fromVersion);
            Assert.Equal(100_020_003L, (long)fromVersion);
            // VersionKeyMax is the key of 9999.9999.9999, the largest value each part can hold.
            Assert.Equal(new SignificantVersion(9_999, 9_999, 9_999), new SignificantVersion(SignificantVersion.VersionKeyMax));
        }

        [Fact]
        public void ComparesMajorThenMinorThenPatch()
        {
            // 1.9999.0 is below 2.0.0 because the major part is compared first, which the
            // base-10,000 key also gives.
            SignificantVersion lower = "1.9999.0";
            SignificantVersion higher = "2.0.0";

            Assert.True(lower < higher);
            Assert.True(higher >= lower);
            Assert.Equal(1, higher.CompareTo(lower));
            Assert.Equal(-1, SignificantVersion.Compare("2.0.0", "2.0.1"));
            Assert.True((SignificantVersion)"2.0.0" == higher);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("1.2.3.4.5")]
        [InlineData("1.234")]
        [InlineData("1.2x3")]
        [InlineData("99999999999.0.0")]
        public void ParseRejectsMalformedVersion(string value)
        {
            // Every malformed form, whether null, five groups, two groups, a non-digit or an
            // over-long major, fails TryParse and makes Parse throw the same format message.
            Assert.False(SignificantVersion.TryParse(value, out _));
            var ex = Assert.Throws<ArgumentOutOfRangeException>(() => SignificantVersion.Parse(value));

            Assert.StartsWith("Version must be in format", ex.Message);
        }

        [Fact]
        public void RejectsPartsAndKeysOutOfRange()
        {
            // A part may be 0, as in 10.0.7, but -1 and 10000 are refused, and so are key 0 and
            // VersionKeyMax + 1.
            Assert.Throws<ArgumentOutOfRangeException>(() => SignificantVersion.Parse("1.10000.0"));
            Assert.Throws<ArgumentOutOfRangeException>(() => new SignificantVersion(1, -1, 0));
            Assert.Throws<ArgumentOutOfRangeException>(() => new SignificantVersion(0L));
            Assert.Throws<ArgumentOutOfRangeException>(() => new SignificantVersion(SignificantVersion.VersionKeyMax + 1));
            // A System.Version built from two parts has Build -1, so it is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => SignificantVersion.ToSignificantVersion(new Version(1, 2)));
        }
    }
}
