/*
 * Checks parsing and writing of the semicolon-separated key=value metadata string: package id,
 * language and tags, the older name and version keys, and rejection of empty or unknown-language
 * input.
 */
using System;
using PRIRONOR.Certificates;
using Xunit;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Tests
{
    public class PrintoutMetadataTests
    {
        [Fact]
        public void ParsesIdLanguageAndTagsAndWritesThemBack()
        {
            // Keys match ignoring case ("pid"), while an unknown key and a part without '=' are
            // skipped rather than failing the parse.
            Assert.True(PrintoutMetadata.TryParse("pid=Cert.1.2.3;L=de;T=a,b;X=ignored;noequals", out var metadata));

            Assert.Equal(new PrintoutPackageId("Cert", "1.2.3"), metadata.PackageId);
            Assert.Equal(CertificateLanguage.De, metadata.Language);
            Assert.Equal(new[] { "a", "b" }, metadata.Tags);
            // Output uses upper-case PID and the enum name De, and leaves out the entries that
            // were skipped.
            Assert.Equal("PID=Cert.1.2.3;L=De;T=a,b", metadata.ToString());
        }

        [Theory]
        [InlineData("N=Cert;PV=1.2.3")]
        [InlineData("PV=1.2.3;N=Cert")]
        public void ReadsOlderNameAndVersionKeysInEitherOrder(string value)
        {
            var metadata = PrintoutMetadata.Parse(value);

            Assert.Equal(new PrintoutPackageId("Cert", "1.2.3"), metadata.PackageId);
            Assert.Null(metadata.Language);
            // The older N and PV keys are written back as a single PID entry, whatever order they
            // came in.
            Assert.Equal("PID=Cert.1.2.3", metadata.ToString());
        }

        [Fact]
        public void DefaultMetadataWritesEmptyString()
        {
            Assert.Equal(string.Empty, new PrintoutMetadata().ToString());
        }

        [Fact]
        public void RejectsEmptyStringAndUnknownLanguage()
        {
            // An empty string fails TryParse with null metadata, null makes Parse throw a fixed
            // message, and an unknown language makes both forms fail.
            Assert.False(PrintoutMetadata.TryParse(string.Empty, out var metadata));
            Assert.Null(metadata);
            var ex = Assert.Throws<ArgumentException>(() => PrintoutMetadata.Parse(null));
            Assert.Equal("Specified format isn't supported by this object", ex.Message);
            Assert.False(PrintoutMetadata.TryParse("L=xx", out metadata));
            Assert.Null(metadata);
            Assert.Throws<ArgumentException>(() => PrintoutMetadata.Parse("L=xx"));
        }
    }
}
