/*
 * Hands out a manifest reader for an XML namespace and takes it back after use.
 */
namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    public interface IManifestReaderFactory
    {
        IManifestReader CreateManifestReader(string manifestNamespace);
        void ReleaseReader(IManifestReader manifestReader);
    }
}
