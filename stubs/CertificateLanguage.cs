// Stand-in for the maker's PRIRONOR.Certificates library, which can't be had here: only the
// languages that manifests and printout metadata name, as two-letter codes.
namespace PRIRONOR.Certificates
{
    /// <summary>
    ///     Language a certificate can be printed in.
    /// </summary>
    public enum CertificateLanguage
    {
        En,
        De,
        Fr,
        It,
        Es
    }
}
