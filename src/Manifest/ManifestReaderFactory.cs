/*
 * Maps each known manifest namespace to a lazily built reader for the V1, V2 or V3 format. All
 * three readers get the same case-insensitive language converter, which is owned by the factory.
 * CreateManifestReader looks up the namespace and returns that entry's reader. Lazy builds each
 * reader at most once per factory, so later calls return the same instance. ReleaseReader does
 * nothing, so readers live as long as the factory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V1;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V2;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V3;
using PRIRONOR.Certificates;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    /// <summary>
    ///     Implements manifest reader factory.
    /// </summary>
    public class ManifestReaderFactory : IManifestReaderFactory
    {
        /// <summary>
        ///     Creates new instance of <see cref="ManifestReaderFactory"/> object.
        /// </summary>
        public ManifestReaderFactory()
        {
            //  register known readers
            _readers = new Dictionary<string, Lazy<IManifestReader>>
            {
                [V1ManifestReader.V1Namespace] = new Lazy<IManifestReader>(() => new V1ManifestReader(_langConverter)),
                [V2ManifestReader.V2Namespace] = new Lazy<IManifestReader>(() => new V2ManifestReader(_langConverter)),
                [V3ManifestReader.V3Namespace] = new Lazy<IManifestReader>(() => new V3ManifestReader(_langConverter))
            };
        }

        /// <inheritdoc />
        public IManifestReader CreateManifestReader(string manifestNamespace)
        {
            // A null or empty namespace throws ArgumentNullException, not the out-of-range error.
            // Lookup uses the dictionary's default string comparer, so a namespace must match a
            // registered key exactly, including case.
            if (string.IsNullOrEmpty(manifestNamespace))
                throw new ArgumentNullException(nameof(manifestNamespace));

            //  find reader
            if (_readers.TryGetValue(manifestNamespace, out var lazy))
                return lazy.Value;
            
            //  throw exception if reader isn't registered
            throw new ArgumentOutOfRangeException(
                nameof(manifestNamespace),
                manifestNamespace,
                string.Format(CultureInfo.CurrentCulture, ErrorMessages.UnknownManifestNamespace, manifestNamespace));
        }

        /// <inheritdoc />
        public void ReleaseReader(IManifestReader manifestReader)
        {
        }

        /// <summary>
        ///     Map of known readers.
        /// </summary>
        private readonly Dictionary<string, Lazy<IManifestReader>> _readers;

        /// <summary>
        ///     Language converter.
        /// </summary>
        private readonly IEnumConverter<CertificateLanguage> _langConverter = CachedEnumConverter.Create<CertificateLanguage>(StringCase.IgnoreCase);
    }
}
