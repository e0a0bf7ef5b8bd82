/*
 * Contract for turning a manifest, given as a stream or a parsed XML document, into a
 * PrintoutManifest.
 */
using System.IO;
using System.Xml.Linq;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    public interface IManifestReader
    {
        PrintoutManifest ReadManifest(Stream xmlStream);
        PrintoutManifest ReadManifest(XDocument document);
    }
}
