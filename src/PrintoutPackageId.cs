using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    ///     Contains internal printout ID.
    /// </summary>
    public struct PrintoutPackageId : IEquatable<PrintoutPackageId>, IFormattable
    {
        /// <summary>
        ///     Creates new instance of <see cref="PrintoutPackageId"/>.
        /// </summary>
        /// <param name="printoutName">Printout name.</param>
        /// <param name="version">Printout version.</param>
        public PrintoutPackageId(string printoutName, SignificantVersion version)
        {
            // The name must be non-empty and the version must not be Empty (0.0.0). Because of
            // this, Empty, the default value with a null name, never equals an id built here.
            if (string.IsNullOrEmpty(printoutName))
                throw new ArgumentNullException(nameof(printoutName));

            if (version == SignificantVersion.Empty)
                throw new ArgumentOutOfRangeException(nameof(version));

            PrintoutName = printoutName;
            Version = version;
        }

        /// <summary>
        ///     Creates new instance of <see cref="PrintoutPackageId"/> from verbose string representation.
        /// </summary>
        /// <param name="packageIdString">Verbose string representation.</param>
        private PrintoutPackageId(string packageIdString)
            : this()
        {
            if (string.IsNullOrEmpty(packageIdString))
                throw new ArgumentNullException(nameof(packageIdString));

            // The greedy name takes everything before the last three dot-separated groups, so
            // "Cert.A.1.2.3" gives the name "Cert.A" and the version "1.2.3". Each group is 1 to 3
            // digits, and no fourth group is allowed.
            var regex = new Regex(StringPattern);
            var match = regex.Match(packageIdString);

            if (!match.Success)
                throw new ArgumentOutOfRangeException(nameof(packageIdString), ErrorMessages.InvalidPackageIdString);

            PrintoutName = match.Groups["name"].Value;
            // The string is assigned through the implicit conversion, so it goes through
            // SignificantVersion.Parse.
            Version = match.Groups["version"].Value;
        }

        /// <summary>
        ///     Printout's name.
        /// </summary>
        public string PrintoutName { get; }

        /// <summary>
        ///     Printout's version. 
        /// </summary>
        public SignificantVersion Version { get; }

        /// <inheritdoc/>
        public bool Equals(PrintoutPackageId other)
        {
            // Names are compared ordinally and case-sensitively; versions are compared by key.
            return PrintoutName == other.PrintoutName && Version.Equals(other.Version);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            if (!(obj is PrintoutPackageId))
                return false;
            return Equals((PrintoutPackageId) obj);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            unchecked
            {
                // Empty has a null name, which hashes as 0.
                return ((PrintoutName != null ? PrintoutName.GetHashCode() : 0) * 397) ^ Version.GetHashCode();
            }
        }

        /// <summary>
        ///     Checks if <paramref name="left"/> is equal to the <paramref name="right"/>.
        /// </summary>
        /// <param name="left">Printout package ID.</param>
        /// <param name="right">Another printout package ID.</param>
        /// <returns>true - objects are equal; otherwise false.</returns>
        public static bool operator ==(PrintoutPackageId left, PrintoutPackageId right)
        {
            return left.Equals(right);
        }

        /// <summary>
        ///     Checks if <paramref name="left"/> is not equal to the <paramref name="right"/>.
        /// </summary>
        /// <param name="left">Printout package ID.</param>
        /// <param name="right">Another printout package ID.</param>
        /// <returns>true - objects are not equal; otherwise false.</returns>
        public static bool operator !=(PrintoutPackageId left, PrintoutPackageId right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        ///     Converts implicitly package ID to verbose string.
        /// </summary>
        /// <param name="packageId">Package ID.</param>
        /// <returns>string.</returns>
        public static implicit operator string(PrintoutPackageId packageId)
        {
            // Uses the "s" form, the only form FromString reads, so the conversion round-trips
            // when each version part is at most 999.
            return packageId.ToString("s", CultureInfo.CurrentCulture);
        }

        /// <summary>
        ///     Converts implicitly verbose string to package ID.
        /// </summary>
        /// <param name="packageIdString">Package ID verbose string.</param>
        public static implicit operator PrintoutPackageId(string packageIdString)
        {
            return FromString(packageIdString);
        }

        /// <summary>
        ///     Creates new instance of <see cref="PrintoutPackageId"/> from specified verbose string. 
        /// </summary>
        /// <param name="packageIdString">Package ID verbose string.</param>
        /// <returns><see cref="PrintoutPackageId"/>.</returns>
        public static PrintoutPackageId FromString(string packageIdString)
        {
            return new PrintoutPackageId(packageIdString);
        }

        public static PrintoutPackageId Parse(string value)
        {
            return new PrintoutPackageId(value);
        }

        public static bool TryParse(string value, out PrintoutPackageId printoutPackageId)
        {
            // Null, empty and non-matching input all throw ArgumentException subtypes, which are
            // caught here; on failure the out value is Empty.
            try
            {
                printoutPackageId = new PrintoutPackageId(value);
                return true;
            }
            catch (ArgumentException)
            {
                printoutPackageId = Empty;
                return false;
            }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return $"{PrintoutName} v.{Version}";
        }

        /// <inheritdoc/>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // A null format is treated like "l". For Cert 1.2.3, "l" gives "Cert v.1.2.3" and "s"
            // gives "Cert.1.2.3"; any other format throws.
            if (format == null)
                format = string.Empty;

            switch (format)
            {
                case "":
                case "l":
                    return $"{PrintoutName} v.{Version}";
                case "s":
                    return $"{PrintoutName}.{Version}";
                default:
                    throw new ArgumentOutOfRangeException(string.Format(formatProvider, ErrorMessages.InvalidFormat, format));
            }
        }

        /// <summary>
        ///     Converts object to string in specified format.
        /// </summary>
        /// <param name="format">Format.</param>
        /// <returns>string.</returns>
        public string ToString(string format)
        {
            return ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        ///     Empty verions.
        /// </summary>
        public static readonly PrintoutPackageId Empty = new PrintoutPackageId();

        /// <summary>
        ///     Regex string pattern.
        /// </summary>
        private const string StringPattern = @"^(?<name>.+)\.(?<version>\d{1,3}\.\d{1,3}\.\d{1,3})$";
    }
}
