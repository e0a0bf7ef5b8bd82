using System;
using System.Globalization;
using PRIRONOR.Certificates;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    ///     Contains printout's metadata.
    /// </summary>
    public class PrintoutMetadata
    {
        /// <summary>
        ///     Id key.
        /// </summary>
        private const string PrintoutIdKey = "PID";

        /// <summary>
        ///     Printout's ID.
        /// </summary>
        public PrintoutPackageId PackageId { get; set; } = PrintoutPackageId.Empty;

        /// <summary>
        ///     Language.
        /// </summary>
        public CertificateLanguage? Language { get; set; }

        /// <summary>
        ///     Tags.
        /// </summary>
        public TagsCollection Tags { get; set; } = TagsCollection.Empty;

        /// <summary>
        ///     Tries parse given <paramref name="value"/> into <see cref="PrintoutMetadata"/>.
        /// </summary>
        /// <param name="value">String to parse.</param>
        /// <param name="printoutMetadata">Created object.</param>
        /// <returns>true - object was parsed; otherwise false.</returns>
        public static bool TryParse(string value, out PrintoutMetadata printoutMetadata)
        {
            // Null or empty input, or a known key with a value that can't be read, gives false with
            // a null result. Any other string gives true, even when no known key is found, and
            // unset fields keep their defaults.
            if (string.IsNullOrEmpty(value))
            {
                printoutMetadata = null;
                return false;
            }

            printoutMetadata = new PrintoutMetadata();

            //  string to hold received printout name if version wasn't parsed
            string printoutName = null;
            //  version holder
            var version = SignificantVersion.Empty;

            //  Parse string as list of key=value;
            var parts = SplitRegex.Split(value);
            // Splits on ';' only when it is not preceded by a backslash. The backslash stays in
            // the value.
            try
            {
                foreach (var part in parts)
                {
                    // A part with no '=' is ignored.
                    var eqPos = part.IndexOf('=');
                    if (eqPos < 0)
                        continue;

                    // Only the first '=' separates key from value, so a value may itself contain '='.
                    var key = part.Substring(0, eqPos);
                    var v = part.Substring(eqPos + 1);

                    // Keys are upper-cased before matching, so "pid" and "PID" are read the same way.
                    // Unknown keys are ignored.
                    switch (key.ToUpperInvariant())
                    {
                        //  printout's name
                        case PrintoutNameKey:
                            // N and PV may appear in either order; the id is built as soon as both are
                            // seen. When PID, N or PV occur more than once, the last assignment wins.
                            printoutName = v;
                            if (version != SignificantVersion.Empty)
                                printoutMetadata.PackageId = new PrintoutPackageId(printoutName, version);
                            break;
                        //  printout's id
                        case PrintoutIdKey:
                            // PID uses the short "s" form, for example "Cert.1.2.3".
                            printoutMetadata.PackageId = PrintoutPackageId.Parse(v);
                            break;
                        //  printout's version
                        case PrintoutVersionKey:
                            version = SignificantVersion.Parse(v);
                            if (printoutName != null)
                                printoutMetadata.PackageId = new PrintoutPackageId(printoutName, version);
                            break;
                        //  printout's language
                        case PrintoutLanguageKey:
                            printoutMetadata.Language = LangConverter.ConvertToEnum(v);
                            break;
                        //  printout's tags
                        case TagsKey:
                            printoutMetadata.Tags = TagsCollection.Parse(v);
                            break;
                    }
                }
            }
            catch (ArgumentException)
            {
                // A malformed id or version, an empty name or an unknown language fails the parse.
                printoutMetadata = null;
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Parses given <paramref name="value"/> into <see cref="PrintoutMetadata"/>
        /// </summary>
        /// <param name="value">String to parse.</param>
        /// <returns><see cref="PrintoutMetadata"/>.</returns>
        public static PrintoutMetadata Parse(string value)
        {
            // TryParse returns true only together with a non-null result, so a failure here means
            // the input was null or empty, or a known key held a value that can't be read.
            if (TryParse(value, out var metadata) && metadata != null)
                return metadata;
            throw new ArgumentException(ErrorMessages.GenericFormatError);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            //  combine all fields into 1 string; key/value pairs are splitted by =;
            var sb = new System.Text.StringBuilder();
            // Only PID is written, never N or PV. An Empty id, a null language and no tags are
            // each left out, so default metadata gives "".
            if (PackageId != PrintoutPackageId.Empty)
                sb.Append(PrintoutIdKey).Append("=").Append(PackageId.ToString("s", CultureInfo.CurrentCulture)).Append(";");
            if (Language != null)
                sb.Append(PrintoutLanguageKey).Append("=").Append(Language.ToString()).Append(";");
            if (Tags.Count > 0)
                sb.Append(TagsKey).Append("=").Append(Tags).Append(";");
            // Drops the trailing separator. Example: "PID=Cert.1.2.3;T=a,b".
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

        #region private

        /// <summary>
        ///     Keeps <see cref="CertificateLanguage"/> enum converter.
        /// </summary>
        private static readonly IEnumConverter<CertificateLanguage> LangConverter = CachedEnumConverter.Create<CertificateLanguage>(StringCase.IgnoreCase);

        /// <summary>
        ///     Version key.
        /// </summary>
        private const string PrintoutVersionKey = "PV";

        /// <summary>
        ///     Language key.
        /// </summary>
        private const string PrintoutLanguageKey = "L";

        /// <summary>
        ///     Tags key.
        /// </summary>
        private const string TagsKey = "T";

        /// <summary>
        ///     Splits string.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex SplitRegex = new System.Text.RegularExpressions.Regex("(?<!\\\\);");

        #region deprecated

        /// <summary>
        ///     Name key.
        /// </summary>
        private const string PrintoutNameKey = "N";

        #endregion

        #endregion
    }
}
