/*
 * Exercises reading manifests of schema versions V1 to V3 from XML: the fields all versions share,
 * the contract and store defaults that older versions fall back to, and the errors for an
 * unregistered namespace, a schema breach, an unknown language and a document without a root.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Xml.Schema;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;
using PRIRONOR.Certificates;
using Xunit;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Tests
{
    public class ManifestReadingTests
    {
        /// <summary>
        /// Builds a manifest whose root namespace ends in the given version name. The contract and
        /// storage fragments are pasted in verbatim and default to nothing, and passing an empty
        /// model drops the ModelVersion element.
        /// </summary>
        private static string Xml(string version, string contract = "", string storage = "", string model = "<ModelVersion>2.5.0</ModelVersion>", string languages = "en DE en") =>
            $@"<Manifest xmlns=""http://mt.com/em/CertificatePrintoutManifest/{version}"">
                 <Name>Cert</Name>
                 <CertificateTypes><Type code=""C1"" languages=""{languages}"" /><Type code=""C2"" languages=""fr"" /></CertificateTypes>
                 {contract}{model}<PrintoutVersion>1.2.3</PrintoutVersion><EntryAssemblyName>Cert.dll</EntryAssemblyName>{storage}
               </Manifest>";

        /// <summary>
        /// Encodes the text as UTF-8 and reads it through the stream overload, with a fresh manager
        /// for each call.
        /// </summary>
        private static PrintoutManifest Read(string xml) =>
            new ManifestReaderManager(new ManifestReaderFactory()).ReadManifest(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

        private static void AssertCommonFields(PrintoutManifest manifest)
        {
            Assert.Equal("Cert v.1.2.3", manifest.FullName);
            Assert.Equal(new PrintoutPackageId("Cert", "1.2.3"), manifest.PrintoutId);
            Assert.Equal((SignificantVersion)"2.5.0", manifest.ModelVersion);
            Assert.Equal("Cert.dll", manifest.EntryAssemblyName);
            Assert.Equal(2, manifest.Certificates.Count);
            Assert.Equal("C1", manifest.Certificates[0].Code);
            // The default "en DE en" yields En, De: case is ignored, a repeated language appears
            // once, and first-seen order is kept.
            Assert.Equal(new[] { CertificateLanguage.En, CertificateLanguage.De }, manifest.Certificates[0].Languages);
            Assert.Equal("C2", manifest.Certificates[1].Code);
            Assert.Equal(new[] { CertificateLanguage.Fr }, manifest.Certificates[1].Languages);
        }

        [Fact]
        public void ReadsV1WithDefaultContractAndStore()
        {
            var manifest = Read(Xml("V1"));

            AssertCommonFields(manifest);
            // V1 has no contract or storage element, so the reader supplies contract 2.2.0 and the
            // Xml store.
            Assert.Equal((SignificantVersion)"2.2.0", manifest.ContractVersion);
            Assert.Equal(CertificateStore.Xml, manifest.CertificateStore);
        }

        [Fact]
        public void ReadsV2WithOwnContract()
        {
            var manifest = Read(Xml("V2", "<ContractVersion>3.1.0</ContractVersion>"));

            AssertCommonFields(manifest);
            Assert.Equal((SignificantVersion)"3.1.0", manifest.ContractVersion);
            // V2 carries its own contract version but still has no storage element, so the store
            // stays Xml.
            Assert.Equal(CertificateStore.Xml, manifest.CertificateStore);
        }

        [Fact]
        public void ReadsV3WithOwnContractAndStore()
        {
            var manifest = Read(Xml("V3", "<ContractVersion>3.2.0</ContractVersion>", "<StorageType>FileDb</StorageType>"));

            AssertCommonFields(manifest);
            Assert.Equal((SignificantVersion)"3.2.0", manifest.ContractVersion);
            Assert.Equal(CertificateStore.FileDb, manifest.CertificateStore);
        }

        [Fact]
        public void RejectsUnregisteredNamespace()
        {
            var ex = Assert.Throws<ArgumentOutOfRangeException>(() => Read(Xml("V9")));

            // The rejected namespace is carried as the exception's ActualValue as well as in its
            // message.
            Assert.Equal("http://mt.com/em/CertificatePrintoutManifest/V9", ex.ActualValue);
            Assert.Contains("Unknown manifest xml namespace 'http://mt.com/em/CertificatePrintoutManifest/V9'", ex.Message);
        }

        [Theory]
        [InlineData("V1", "")]
        [InlineData("V2", "<ContractVersion>3.1.0</ContractVersion>")]
        [InlineData("V3", "<ContractVersion>3.1.0</ContractVersion>")]
        public void RejectsDocumentBreakingSchema(string version, string contract)
        {
            // V3 gets a storage element so that the dropped ModelVersion element is what breaks
            // the schema.
            var storage = version == "V3" ? "<StorageType>Xml</StorageType>" : "";

            Assert.Throws<XmlSchemaValidationException>(() => Read(Xml(version, contract, storage, model: "")));
        }

        [Theory]
        [InlineData("V2", "")]
        [InlineData("V3", "<StorageType>Xml</StorageType>")]
        public void RejectsUnknownLanguageNamingIt(string version, string storage)
        {
            var xml = Xml(version, "<ContractVersion>3.1.0</ContractVersion>", storage, languages: "en xx");

            var ex = Assert.Throws<ManifesCertificatetLanguageException>(() => Read(xml));

            // The exception names the bad language together with the certificate and printout that
            // carry it: certificate C1 of Cert 1.2.3.
            Assert.Equal(("xx", "C1", "Cert", "1.2.3"), (ex.Language, ex.CertificateCode, ex.PrintoutName, ex.Version));
        }

        [Fact]
        public void RejectsDocumentWithoutRoot()
        {
            // An empty XDocument has no root, so the XDocument overload throws
            // InvalidOperationException rather than a namespace error.
            var ex = Assert.Throws<InvalidOperationException>(() => new ManifestReaderManager(new ManifestReaderFactory()).ReadManifest(new XDocument()));

            Assert.Equal("Manifest xml is missing root element", ex.Message);
        }
    }
}
