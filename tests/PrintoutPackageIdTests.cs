/*
 * Tests the id built from a printout name and a three-part version: parsing from the dotted short
 * form, long and short formatting, string conversions and argument checks.
 */
using System;
using Xunit;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Tests
{
    public class PrintoutPackageIdTests
    {
        [Fact]
        public void ParseSplitsNameFromLastThreeGroups()
        {
            var id = PrintoutPackageId.Parse("Cert.A.1.2.3");

            // The last three dot groups form the version and everything before them forms the
            // name, so a name may contain dots: "Cert.A.1.2.3" gives Cert.A and 1.2.3.
            Assert.Equal("Cert.A", id.PrintoutName);
            Assert.Equal((SignificantVersion)"1.2.3", id.Version);
            Assert.Equal(new PrintoutPackageId("Cert.A", "1.2.3"), id);
        }

        [Fact]
        public void TryParseReportsSuccessAndFailure()
        {
            Assert.True(PrintoutPackageId.TryParse("Cert.10.0.1", out var parsed));
            Assert.Equal("Cert", parsed.PrintoutName);

            // Only two version groups follow the name, so parsing fails and the out value is
            // Empty.
            Assert.False(PrintoutPackageId.TryParse("Cert.1.2", out var failed));
            Assert.Equal(PrintoutPackageId.Empty, failed);
            Assert.False(PrintoutPackageId.TryParse(null, out _));
        }

        [Fact]
        public void FormatsLongAndShortAndRoundTripsShort()
        {
            var id = new PrintoutPackageId("Cert", "1.2.3");

            // "l" and the parameterless ToString give the long form with " v.", while "s" gives
            // the dotted short form that the string conversions round-trip.
            Assert.Equal("Cert v.1.2.3", id.ToString("l"));
            Assert.Equal("Cert v.1.2.3", id.ToString());
            Assert.Equal("Cert.1.2.3", id.ToString("s"));
            string shortForm = id;
            Assert.Equal(id, (PrintoutPackageId)shortForm);
        }

        [Fact]
        public void RejectsBadIdsAndFormats()
        {
            // A malformed id throws ArgumentOutOfRangeException, but an empty string throws
            // ArgumentNullException.
            Assert.Throws<ArgumentOutOfRangeException>(() => PrintoutPackageId.Parse("Cert.1000.2.3"));
            Assert.Throws<ArgumentNullException>(() => PrintoutPackageId.Parse(""));
            Assert.Throws<ArgumentNullException>(() => new PrintoutPackageId(null, "1.2.3"));
            // The Empty version is refused as an id's version.
            Assert.Throws<ArgumentOutOfRangeException>(() => new PrintoutPackageId("Cert", SignificantVersion.Empty));
            var ex = Assert.Throws<ArgumentOutOfRangeException>(() => new PrintoutPackageId("Cert", "1.2.3").ToString("x"));
            Assert.Contains("Format 'x' isn't supported", ex.Message);
        }
    }
}
