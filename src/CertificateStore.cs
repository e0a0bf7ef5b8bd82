namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    /// Represents the method of storage of the printout resources
    /// </summary>
    public enum CertificateStore
    {
        /// <summary>
        /// Default mode - all printout resources are embedded into the printout executable assembly as an embedded xml text resource.
        /// </summary>
        Xml = 0,

        /// <summary>
        /// Printout resources are embedded into an executable assembly associated with a printout as a database.
        /// </summary>
        FileDb = 1
    }
}
