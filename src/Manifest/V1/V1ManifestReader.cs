/*
 * Reads manifests in the V1 namespace. The XML is validated against the V1 schema embedded in this
 * assembly, deserialized into the generated V1 classes and mapped onto a PrintoutManifest. V1 has
 * no contract version or storage mode, so the reader fills in fixed defaults for both. Language
 * strings go through the injected converter, and its errors reach the caller unwrapped.
 */
using PRIRONOR.Certificates;
using PRIRONOR.ValueMap.EnumConverting;
using Serilog;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V1
{
    public class V1ManifestReader : IManifestReader
    {
        // NOTE: Must be in sync with the namespace in the XSD ( 'Manifest.xsd')
        public const string V1Namespace = "http://mt.com/em/CertificatePrintoutManifest/V1";

        /// <summary>
        /// This version doesn't have a proper contract version, this is the default value that CertoPrinter.NET should consider when asking for layout
        /// </summary>
        public static readonly SignificantVersion DefaultContractVersion = "2.2.0";

        public static readonly CertificateStore DefaultCertificateStore = CertificateStore.Xml;

        /// <summary>
        /// Maps each language string in the manifest to a CertificateLanguage value.
        /// </summary>
        private readonly IEnumConverter<CertificateLanguage> _langConverter;

        #region Filed and methods involving schema
        private const string XsdAssemblyStreamName = "PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V1.Manifest.xsd";


        /// <summary>
        /// One serializer for the class, built once and shared by every instance and call.
        /// </summary>
        private static readonly XmlSerializer XmlSerializer = new XmlSerializer(typeof(Manifest));


        /// <summary>
        /// The schema is loaded on first use and at most once across threads. If loading throws,
        /// Lazy keeps that exception and rethrows it on every later access.
        /// </summary>
        private static readonly Lazy<XmlSchemaSet> SchemaLazy = new Lazy<XmlSchemaSet>(ReadSchemaSet, LazyThreadSafetyMode.ExecutionAndPublication);


        private static XmlSchemaSet ReadSchemaSet()
        {
            var xsds = new XmlSchemaSet();

            using (var xsdStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(XsdAssemblyStreamName))
            {
                if (xsdStream == null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.MissingEmbeddedResource, XsdAssemblyStreamName));
                }
                using (var xsdReader = XmlReader.Create(xsdStream))
                {
                    // A null target namespace makes the set take the namespace from the schema's
                    // own targetNamespace.
                    xsds.Add(null, xsdReader);
                }
            }
            return xsds;
        }
        #endregion


        public V1ManifestReader(IEnumConverter<CertificateLanguage> langConverter)
        {
            _langConverter = langConverter ?? throw new ArgumentNullException(nameof(langConverter));
        }


        public PrintoutManifest ReadManifest(XDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            // The handler throws for every validation event, warnings included, so any mismatch
            // with the schema stops reading before deserialization.
            document.Validate(SchemaLazy.Value, (sender, args) => { throw args.Exception; });
            Manifest manifest;
            using (var reader = document.CreateReader())
            {
                manifest = (Manifest)XmlSerializer.Deserialize(reader);
            }
            // Checked here so that the Select below has an array to iterate.
            if (manifest.CertificateTypes == null)
            {
                throw new ArgumentException(ErrorMessages.XmlMissingCertificateTypes);
            }
            Log.Debug("Manifest V1 from stream deserialized: {@printoutName}.{@printoutVersion}", manifest.Name, manifest.PrintoutVersion);

            // Duplicate language strings are dropped by ordinal comparison before conversion, so
            // "de de en" yields two languages, while "de" and "DE" both remain. The model and
            // printout version strings are converted to SignificantVersion implicitly.
            return new PrintoutManifest(manifest.Name,
                                        manifest.CertificateTypes.Select(x => new CertificateInfo(x.code, x.languages.Distinct().Select(lang => _langConverter.ConvertToEnum(lang)).ToArray())).ToArray(),
                                        DefaultContractVersion,
                                        manifest.ModelVersion,
                                        manifest.PrintoutVersion,
                                        manifest.EntryAssemblyName,
                                        DefaultCertificateStore);
        }


        public PrintoutManifest ReadManifest(Stream xmlStream)
        {
            if(xmlStream == null)
            {
                throw new ArgumentNullException(nameof(xmlStream));
            }
            Log.Debug("Loading manifest V1 from stream");

            var document = XDocument.Load(xmlStream);
            return ReadManifest(document);
        }
    }
}
