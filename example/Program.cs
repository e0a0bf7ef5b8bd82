/*
 * Parses the first argument as a model version, reads each remaining argument as a manifest file
 * through a ManifestReaderManager, prints a summary for each manifest that can be read, and then
 * reports the manifest that TryFindBestPrintoutForModel picks for that version. A file that fails
 * to open or parse is reported and skipped, so one bad manifest doesn't stop the rest. The exit
 * code is 1 only for bad arguments; finding no fitting printout still returns 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Example
{
    /// <summary>
    ///     Reads printout manifests and picks the one which best fits a model version.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // At least one manifest path is needed besides the version, and a version that doesn't
            // parse, such as "1.2", also takes the usage path.
            if (args.Length < 2 || !SignificantVersion.TryParse(args[0], out var modelVersion))
            {
                Console.Error.WriteLine("Usage: example <model version> <manifest.xml>...");
                return 1;
            }

            var manager = new ManifestReaderManager(new ManifestReaderFactory());
            var manifests = new List<PrintoutManifest>();
            foreach (var path in args.Skip(1))
            {
                PrintoutManifest manifest;
                try
                {
                    // The using block closes the file before the next path is opened, even when
                    // ReadManifest throws.
                    using (var stream = File.OpenRead(path))
                    {
                        manifest = manager.ReadManifest(stream);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, whether from opening the file, schema validation or an
                    // unknown language, goes to standard output, and the path is skipped.
                    Console.WriteLine($"{path}: can't be read: {ex.Message}");
                    continue;
                }

                manifests.Add(manifest);
                // Each certificate is shown as its code followed by its languages separated by
                // spaces, e.g. "C1 (En De)".
                var certificates = manifest.Certificates.Select(x => $"{x.Code} ({string.Join(" ", x.Languages)})");
                Console.WriteLine($"{path}: {manifest.FullName}, contract {manifest.ContractVersion}, model {manifest.ModelVersion}, " +
                                  $"store {manifest.CertificateStore}, certificates {string.Join(", ", certificates)}");
            }

            // Returns null when no manifest fits, which includes the case where every file failed
            // and the list is empty.
            var best = manifests.TryFindBestPrintoutForModel(modelVersion);
            if (best == null)
            {
                Console.WriteLine($"No printout fits model {modelVersion}");
                return 0;
            }

            // Only the package id is set, so the printed metadata holds just the PID entry, e.g.
            // "PID=Cert.1.2.3".
            var metadata = new PrintoutMetadata { PackageId = best.PrintoutId };
            Console.WriteLine($"Best printout for model {modelVersion}: {best.FullName}, metadata \"{metadata}\"");
            return 0;
        }
    }
}
