/*
 * Tests choosing the best manifest for a model version, the overload that reaches manifests
 * through a projection from container objects, manifest equality, and the grading of model version
 * differences.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;
using PRIRONOR.Certificates;
using Xunit;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Tests
{
    public class PrintoutSelectionTests
    {
        /// <summary>
        /// Only the name, model version and printout version vary; the contract, certificate list,
        /// entry assembly and store are the same for every manifest built here.
        /// </summary>
        private static PrintoutManifest Manifest(string name, SignificantVersion modelVersion, SignificantVersion printoutVersion)
        {
            return new PrintoutManifest(name, new[] { new CertificateInfo("C1", new[] { CertificateLanguage.En }) },
                "2.2.0", modelVersion, printoutVersion, "Entry.dll", CertificateStore.Xml);
        }

        [Fact]
        public void PicksClosestModelThenHighestPrintoutVersion()
        {
            var manifests = new[]
            {
                Manifest("Older", "2.4.0", "9.0.0"),
                Manifest("Patch", "2.5.3", "1.0.0"),
                Manifest("PatchNewer", "2.5.3", "1.1.0"),
                Manifest("PatchTie", "2.5.3", "1.1.0"),
                Manifest("NewerMinor", "2.6.0", "1.0.0"),
                Manifest("OtherMajor", "3.5.0", "1.0.0"),
            };

            // For model 2.5.0, 2.6.0 and 3.5.0 don't fit, and the 2.5.3 manifests grade closer
            // than 2.4.0. Among those, printout 1.1.0 is highest, and of the two at 1.1.0 the
            // earlier one in the array is returned.
            Assert.Equal("PatchNewer", manifests.TryFindBestPrintoutForModel("2.5.0").PrintoutName);
            // For model 2.4.9, every 2.5 and later model has a higher minor, so Older is the only
            // fit.
            Assert.Equal("Older", manifests.TryFindBestPrintoutForModel("2.4.9").PrintoutName);
            // Every manifest has a minor above 3, so nothing fits model 2.3.0.
            Assert.Null(manifests.TryFindBestPrintoutForModel("2.3.0"));
            Assert.Null(new PrintoutManifest[0].TryFindBestPrintoutForModel("2.5.0"));
        }

        [Fact]
        public void ContainerOverloadRejectsNullsInCollection()
        {
            var manifest = Manifest("Cert", "2.5.0", "1.0.0");

            // A null manifest in the collection throws ArgumentException, and a projection
            // returning null throws InvalidOperationException. A working projection returns the
            // container object itself, not its manifest.
            Assert.Throws<ArgumentException>(() => new[] { manifest, null }.TryFindBestPrintoutForModel("2.5.0"));
            Assert.Throws<InvalidOperationException>(() => new[] { "x" }.TryFindBestPrintoutForModel(x => (PrintoutManifest)null, "2.5.0"));
            Assert.Same("x", new[] { "x" }.TryFindBestPrintoutForModel(x => manifest, "2.5.0"));
        }

        [Fact]
        public void EqualManifestsWithOtherModelVersionsShareHashCode()
        {
            var manifest = Manifest("Cert", "2.5.0", "1.0.0");
            var equal = Manifest("Cert", "2.4.0", "1.0.0");

            // Equality ignores model version: the same name and printout version compare equal and
            // hash alike, so a HashSet finds one manifest by the other, while a differing printout
            // version makes them unequal.
            Assert.True(manifest == equal);
            Assert.Equal(manifest, equal);
            Assert.Contains(equal, new HashSet<PrintoutManifest> { manifest });
            Assert.NotEqual(manifest, Manifest("Cert", "2.5.0", "1.0.1"));
        }

        [Theory]
        [InlineData("2.5.1", "2.5.1", 0)]
        [InlineData("2.5.1", "2.5.4", 3)]
        [InlineData("2.5.0", "2.3.9", 2000)]
        [InlineData("2.3.0", "2.5.0", int.MaxValue)]
        [InlineData("2.5.0", "3.5.0", int.MaxValue)]
        public void VersionDifferenceLevelGradesOnlyLowerOrEqualMinor(string model, string printoutModel, int level)
        {
            // VersionsEqual holds exactly where the level is below int.MaxValue. A higher major or
            // minor in the printout, or another major, gives MaxValue, while 2.5.1 against 2.5.4
            // grades 3 and 2.5.0 against 2.3.9 grades 2000.
            Assert.Equal(level, PrintoutModelVersionsComparer.VersionDifferenceLevel(model, printoutModel));
            Assert.Equal(level < int.MaxValue, PrintoutModelVersionsComparer.VersionsEqual(model, printoutModel));
        }
    }
}
