/*
 * An exception reporting a language code that could not be used in a certificate of a given
 * printout and version. The four-argument constructor builds its message from these values and
 * keeps each as a read-only property. The other constructors leave all four properties null.
 */
using System;
using System.Runtime.Serialization;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    [Serializable]
    public class ManifesCertificatetLanguageException : Exception
    {
        public string Language { get; }

        public string CertificateCode { get; }

        public string PrintoutName { get; }

        public string Version { get; }

        public ManifesCertificatetLanguageException(
            string language, 
            string certificateCode,
            string printoutName,
            string version) : base($"Invalid language code {language} in certificate {certificateCode}, for printout {printoutName} v.{version} ")
        {
            Language = language;
            CertificateCode = certificateCode;
            PrintoutName = printoutName;
            Version = version;
        }

        /// <summary>
        /// Only the base exception state is restored here. The four properties are not read back
        /// from info, so they are null after deserialization.
        /// </summary>
        protected ManifesCertificatetLanguageException(
          SerializationInfo info,
          StreamingContext context) : base(info, context)
        {

        }

        public ManifesCertificatetLanguageException()
        {
        }

        public ManifesCertificatetLanguageException(string message) : base(message)
        {
        }

        public ManifesCertificatetLanguageException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
