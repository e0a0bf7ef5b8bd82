/*
 * Holds one certificate type's code together with the languages it is available in. It rejects an
 * empty code or an empty language list, so every instance has both.
 */
using PRIRONOR.Certificates;
using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    public class CertificateInfo
    {
        public string Code { get; }
        public ReadOnlyCollection<CertificateLanguage> Languages { get; }

        public CertificateInfo(string code, CertificateLanguage[] languages)
        {
            if (string.IsNullOrEmpty(code))
            {
                throw new ArgumentNullException(nameof(code));
            }
            if (languages == null || languages.Length == 0)
            {
                throw new ArgumentNullException(nameof(languages), ErrorMessages.LanguagesNull);
            }

            this.Code = code;
            // Wraps the caller's array without copying it, so later writes to that array still
            // show through Languages.
            this.Languages = Array.AsReadOnly(languages);
        }
    }
}
