/*
 * Carries the result of reading a manifest of any version. It holds the printout's name and
 * version, wrapped in a PrintoutPackageId, plus its certificates, contract and model versions,
 * entry assembly name and resource storage mode. Equals and the == operator compare only the name
 * and the printout version.
 */
using PRIRONOR.Certificates;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    public class PrintoutManifest
    {
        public ReadOnlyCollection<CertificateInfo> Certificates { get; }
        public SignificantVersion ContractVersion { get; }
        public SignificantVersion ModelVersion { get; }
        public string EntryAssemblyName { get; }
        public CertificateStore CertificateStore { get; }
        public string FullName => PrintoutId.ToString();

        public PrintoutPackageId PrintoutId { get; }
        public string PrintoutName => PrintoutId.PrintoutName;
        public SignificantVersion PrintoutVersion => PrintoutId.Version;


        public PrintoutManifest(string printoutName, CertificateInfo[] certificates, SignificantVersion contractVersion, SignificantVersion modelVersion, SignificantVersion printoutVersion, string entryAssemblyName, CertificateStore certificateStore)
        {
            // The id is built before the arguments below are checked, so anything
            // PrintoutPackageId rejects is reported ahead of a missing certificate list or entry
            // assembly name.
            PrintoutId = new PrintoutPackageId(printoutName, printoutVersion);
            if (certificates == null || certificates.Length == 0)
            {
                // An empty certificate array is reported the same way as a null one.
                throw new ArgumentNullException(nameof(certificates));
            }
            if(string.IsNullOrEmpty(entryAssemblyName))
            {
                throw new ArgumentNullException(nameof(entryAssemblyName));
            }

            this.Certificates = Array.AsReadOnly(certificates);
            this.ContractVersion = contractVersion;
            this.ModelVersion = modelVersion;
            this.EntryAssemblyName = entryAssemblyName;
            this.CertificateStore = certificateStore;
        }


        /// <summary>
        /// The hash uses what equality compares, PrintoutName and PrintoutVersion, so equal
        /// manifests are found in dictionaries and sets whatever their model versions.
        /// </summary>
        public override int GetHashCode() => PrintoutName.GetHashCode() * 17 + PrintoutVersion.GetHashCode();

        public override bool Equals(object obj)
        {
            return obj is PrintoutManifest pm && pm.PrintoutName == this.PrintoutName && pm.PrintoutVersion == this.PrintoutVersion;
        }

        /// <summary>
        /// Two nulls are equal and a null on only one side is unequal, decided before any property
        /// is read, so comparing against null never dereferences it.
        /// </summary>
        public static bool operator ==(PrintoutManifest pm1, PrintoutManifest pm2) => ReferenceEquals(pm1, pm2) || !ReferenceEquals(pm1, null) && !ReferenceEquals(pm2, null) && pm1.PrintoutName == pm2.PrintoutName && pm1.PrintoutVersion == pm2.PrintoutVersion;

        public static bool operator !=(PrintoutManifest pm1, PrintoutManifest pm2) => !(pm1 == pm2);
    }
}
