using System;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    public partial struct SignificantVersion
    {
        /// <summary>
        ///     Creates new instance of SignificantVersion object from 
        ///     major, minor and build parts of <see cref="Version"/> object.
        /// </summary>
        /// <param name="version"><see cref="Version"/> object.</param>
        private SignificantVersion(Version version)
            : this(version.Major, version.Minor, version.Build)
        {
        }
    }
}
