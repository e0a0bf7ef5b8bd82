/*
 * Reads manifests in the V3 namespace. It validates against the embedded V3 schema, deserializes
 * into the generated V3 classes and then maps the result onto a PrintoutManifest. Unlike V1 and
 * V2, both the storage mode and the contract version come from the file. Rejected languages are
 * reported together with the certificate code, printout name and version.
 */
using PRIRONOR.Certificates;
using PRIRONOR.ValueMap.EnumConverting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V3
{
    public class V3ManifestReader : IManifestReader
    {
        // NOTE: Must be in sync with the namespace in the XSD ( 'Manifest.xsd')
        public const string V3Namespace = "http://mt.com/em/CertificatePrintoutManifest/V3";

        /// <summary>
        /// Converts manifest language strings to CertificateLanguage values; ConvertLanguages
        /// rewraps its ArgumentException.
        /// </summary>
        private readonly IEnumConverter<CertificateLanguage> _langConverter;

        #region Filed and methods involving schema
        private const string XsdAssemblyStreamName = "PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V3.Manifest.xsd";


        /// <summary>
        /// Built once and shared by all instances, since the serializer depends only on the V3
        /// Manifest type.
        /// </summary>
        private static readonly XmlSerializer XmlSerializer = new XmlSerializer(typeof(Manifest));


        /// <summary>
        /// The schema set is created lazily and at most once, even under concurrent first calls. A
        /// load failure, such as a missing embedded resource, is cached and rethrown on each
        /// access.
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
                    xsds.Add(null, xsdReader);
                }
            }
            return xsds;
        }
#endregion


        public V3ManifestReader(IEnumConverter<CertificateLanguage> langConverter)
        {
            _langConverter = langConverter ?? throw new ArgumentNullException(nameof(langConverter));
        }


        public PrintoutManifest ReadManifest(XDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            // Throwing from the handler turns every validation event, including warnings, into an
            // exception, so deserialization only sees documents the schema accepts.
            document.Validate(SchemaLazy.Value, (sender, args) => { throw args.Exception; });
            Manifest manifest;
            using (var reader = document.CreateReader())
            {
                manifest = (Manifest)XmlSerializer.Deserialize(reader);
            }
            if (manifest.CertificateTypes == null)
            {
                throw new ArgumentException(ErrorMessages.XmlMissingCertificateTypes);
            }
            Log.Debug("Manifest V3 from stream deserialized: {@printoutName}.{@printoutVersion}", manifest.Name, manifest.PrintoutVersion);

            // The storage mode is passed through as deserialized. XmlSerializer matches enum
            // member names, so element text of FileDb gives CertificateStore.FileDb, and a value
            // left unset stays at Xml, the enum's zero.
            return new PrintoutManifest(manifest.Name,
                                        manifest.CertificateTypes.Select(x => new CertificateInfo(x.code, ConvertLanguages(x.languages.Distinct(), x.code, manifest.Name, manifest.PrintoutVersion).ToArray())).ToArray(),
                                        manifest.ContractVersion,
                                        manifest.ModelVersion,
                                        manifest.PrintoutVersion,
                                        manifest.EntryAssemblyName,
                                        manifest.StorageType);
        }


        /// <summary>
        /// A lazy iterator, run by the ToArray above; it yields in input order and stops at the
        /// first string the converter rejects.
        /// </summary>
        private IEnumerable<CertificateLanguage> ConvertLanguages(IEnumerable<string> strLanguages, string certificateCode, string printoutName, string version)
        {
            foreach(var strLang in strLanguages)
            {
                CertificateLanguage lang;
                try
                {
                    lang = _langConverter.ConvertToEnum(strLang);
                }
                catch(ArgumentException)
                {
                    throw new ManifesCertificatetLanguageException(strLang, certificateCode, printoutName, version);
                }
                yield return lang;
            }
        }


        public PrintoutManifest ReadManifest(Stream xmlStream)
        {
            if(xmlStream == null)
            {
                throw new ArgumentNullException(nameof(xmlStream));
            }
            Log.Debug("Loading manifest V3 from stream");

            // Malformed XML fails here, before schema validation.
            var document = XDocument.Load(xmlStream);
            return ReadManifest(document);
        }
    }
}
