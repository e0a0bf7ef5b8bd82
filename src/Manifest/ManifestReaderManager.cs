/*
 * Dispatches manifest reading by version. It parses the XML, takes the root element's namespace,
 * asks the factory for the reader that handles that namespace, and hands that reader the parsed
 * document. The reader is released after each call, whether reading succeeds or throws, so no
 * reader is kept between calls.
 */
using Serilog;
using System;
using System.IO;
using System.Xml.Linq;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    public class ManifestReaderManager : IManifestReader
    {
        private readonly IManifestReaderFactory _manifestReaderFactory;


        public ManifestReaderManager(IManifestReaderFactory manifestReaderFactory)
        {
            _manifestReaderFactory = manifestReaderFactory ?? throw new ArgumentNullException(nameof(manifestReaderFactory));
        }


        public PrintoutManifest ReadManifest(Stream xmlStream)
        {
            Log.Debug("Reading manifest from stream");
            XDocument document;
            try
            {
                document = XDocument.Load(xmlStream);
            }
            catch (Exception ex)
            {
                Log.Debug(ex, "Error loading manifest xml from stream");
                // Rethrows with the original stack trace after logging, so callers still see the
                // load error.
                throw;
            }

            return ReadManifest(document);
        }


        public PrintoutManifest ReadManifest(XDocument document)
        {
            if(document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }

            var docRoot = document.Root;
            if(docRoot == null)
            {
                // A document built in memory can lack a root; there is then no namespace to choose
                // a reader by.
                throw new InvalidOperationException(ErrorMessages.ManifestRootMissing);
            }
            
            var docNamespace = docRoot.Name.NamespaceName;
            Log.Debug("Manifest in stream namespace: {rootNamespace}", docNamespace);
            var mr = _manifestReaderFactory.CreateManifestReader(docNamespace);
            try
            {
                return mr.ReadManifest(document);
            }
            finally
            {
                _manifestReaderFactory.ReleaseReader(mr);
            }
        }
    }
}
