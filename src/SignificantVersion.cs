using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    ///     Contains significant version (major.minor.patch).
    /// </summary>
    public partial struct SignificantVersion : IComparable<SignificantVersion>, IEquatable<SignificantVersion>
    {
        #region Versions keys

        /// <summary>
        ///     Max version key.
        /// </summary>
        public const long VersionKeyMax = VersionPartMax * PatchMultiplier +
                                          VersionPartMax * MinorMultiplier +
                                          VersionPartMax * MajorMultiplier;

        /// <summary>
        ///     Max part value.
        /// </summary>
        public const long VersionPartMax = 9_999;

        /// <summary>
        ///     Patch multiplier.
        /// </summary>
        private const int PatchMultiplier = 1;

        /// <summary>
        ///     Minor multiplier.
        /// </summary>
        private const int MinorMultiplier = 10_000 * PatchMultiplier;
        
        /// <summary>
        ///     Major multiplier.
        /// </summary>
        private const int MajorMultiplier = 10_000 * MinorMultiplier;

        #endregion

        /// <summary>
        ///     Version key.
        /// </summary>
        public long VersionKey { get; }

        /// <summary>
        ///     Significant version part.
        /// </summary>
        public int Major { get; }

        /// <summary>
        ///     Significant version part.
        /// </summary>
        public int Minor { get; }

        /// <summary>
        ///     Significant version part.
        /// </summary>
        public int Patch { get; }

        /// <summary>
        ///     Creates new instance of SignificantVersion.
        /// </summary>
        /// <param name="major">Major version part.</param>
        /// <param name="minor">Minor version part.</param>
        /// <param name="patch">Patch version part.</param>
        public SignificantVersion(int major, int minor, int patch)
        {
            // The parts are not checked before assignment, but GetVersionKey throws for any part
            // below 0 or above 9999, so no instance with an invalid part is ever returned.
            Major = major;
            Minor = minor;
            Patch = patch;
            VersionKey = GetVersionKey(major, minor, patch);
        }

        /// <summary>
        ///     Returns version key value.
        /// </summary>
        /// <param name="major">Major version part.</param>
        /// <param name="minor">Minor version part.</param>
        /// <param name="patch">Patch version part.</param>
        /// <returns>Version key value.</returns>
        private static long GetVersionKey(int major, int minor, int patch)
        {
            //  throw exceptions for negative values
            if (major < 0)
                throw new ArgumentOutOfRangeException(nameof(major), major, ErrorMessages.VersionValueNegative);
            // Each part must lie in 0..9999 so that it owns its own four decimal digits in the
            // key.
            if (minor < 0)
                throw new ArgumentOutOfRangeException(nameof(minor), minor, ErrorMessages.VersionValueNegative);
            if (patch < 0)
                throw new ArgumentOutOfRangeException(nameof(patch), patch, ErrorMessages.VersionValueNegative);

            //  throw exceptions for big values
            if (major > VersionPartMax)
                throw new ArgumentOutOfRangeException(nameof(major),
                    major,
                    string.Format(CultureInfo.CurrentCulture, ErrorMessages.VersionValueToBig, VersionPartMax));
            // A minor of 10000 would spill into the major field: 1.10000.0 would give the same key
            // as 2.0.0, 200,000,000.
            if (minor > VersionPartMax)
                throw new ArgumentOutOfRangeException(nameof(minor),
                    minor,
                    string.Format(CultureInfo.CurrentCulture, ErrorMessages.VersionValueToBig, VersionPartMax));
            if (patch > VersionPartMax)
                throw new ArgumentOutOfRangeException(nameof(patch),
                    patch,
                    string.Format(CultureInfo.CurrentCulture, ErrorMessages.VersionValueToBig, VersionPartMax));

            //  calculate version key
            // Major is widened to long before multiplying because 9,999 × 100,000,000 exceeds
            // Int32. The minor product, at most 99,990,000, fits. Example: 1.2.3 gives
            // 100,020,003, and 9999.9999.9999 gives VersionKeyMax, 999,999,999,999.
            return major * (long) MajorMultiplier +
                   minor * MinorMultiplier +
                   patch * PatchMultiplier;
        }

        /// <summary>
        ///     Creates new instance of SignificantVersion object with 
        ///     specified version string.
        /// </summary>
        /// <param name="version">Significant version string.</param>
        private SignificantVersion(string version)
        {
            // Accepts three or four digit groups; a fourth group passes the check but is never
            // stored. Each of the first three holds at most 9 digits, so it always fits an Int32.
            // Failures throw ArgumentOutOfRangeException, which TryParse catches as
            // ArgumentException.
            if (string.IsNullOrEmpty(version) || !VersionValidationRegex.IsMatch(version))
                throw new ArgumentOutOfRangeException(
                    nameof(version),
                    version,
                    ErrorMessages.VersionIncorrectFormat);

            var values = version.Split('.');
            Major = int.Parse(values[0], CultureInfo.InvariantCulture);
            Minor = int.Parse(values[1], CultureInfo.InvariantCulture);
            Patch = int.Parse(values[2], CultureInfo.InvariantCulture);
            // The range is checked only after parsing, so "1.10000.0" passes the regex but throws
            // here.
            VersionKey = GetVersionKey(Major, Minor, Patch);
        }

        /// <summary>
        ///     Creates new instance of SignificantVersion object.
        /// </summary>
        /// <param name="versionKey">Significant version key.</param>
        public SignificantVersion(long versionKey)
        {
            // Zero is rejected, so Empty (0.0.0) cannot be built from a key; it exists only as the
            // default value.
            if (versionKey <= 0)
                throw new ArgumentOutOfRangeException(nameof(versionKey), versionKey, ErrorMessages.VersionKeyZeroOrNegative);
            // Keys above 999,999,999,999 would decode to a major beyond 9999.
            if (versionKey > VersionKeyMax)
                throw new ArgumentOutOfRangeException(
                    nameof(versionKey),
                    versionKey,
                    string.Format(CultureInfo.CurrentCulture, ErrorMessages.VersionKeyToBig, VersionKeyMax));

            // Decoding 100,020,003: the patch is 100,020,003 % 10,000 = 3; the minor is
            // 100,020,000 % 100,000,000 / 10,000 = 2; the major is 100,000,000 / 100,000,000 = 1,
            // giving 1.2.3. The modulo keeps the minor and patch within 0..9999 without extra
            // checks.
            VersionKey = versionKey;
            Patch = (int)((versionKey % MinorMultiplier) / PatchMultiplier);
            versionKey -= Patch;

            Minor = (int) ((versionKey % MajorMultiplier) / MinorMultiplier);
            versionKey -= Minor * MinorMultiplier;

            Major = (int) (versionKey / MajorMultiplier);
        }

        /// <summary>
        ///     Parses version string into <see cref="SignificantVersion"/> object.
        /// </summary>
        /// <param name="value">Version string to parse.</param>
        /// <returns><see cref="SignificantVersion" />.</returns>
        public static SignificantVersion Parse(string value)
        {
            // Throws ArgumentOutOfRangeException for null, empty or malformed input.
            return new SignificantVersion(value);
        }

        /// <summary>
        ///     Tries ro parse version string into <see cref="SignificantVersion"/> object.
        /// </summary>
        /// <param name="value">Version string to parse.</param>
        /// <param name="version">Created version object.</param>
        /// <returns>true - object was parsed; otherwise false.</returns>
        public static bool TryParse(string value, out SignificantVersion version)
        {
            // On failure the out value is Empty, which also equals a parsed "0.0.0". Only the
            // return value tells whether parsing succeeded.
            try
            {
                version = new SignificantVersion(value);
                return true;
            }
            catch (ArgumentException)
            {
                version = Empty;
                return false;
            }
        }

        /// <summary>
        ///     Implicitly converts <see cref="Version"/> object to <see cref="SignificantVersion"/> object.
        /// </summary>
        /// <param name="version">Object to convert.</param>
        /// <returns><see cref="SignificantVersion"/> object.</returns>
        public static implicit operator SignificantVersion(Version version)
        {
            return ToSignificantVersion(version);
        }

        /// <summary>
        ///     Implicitly converts string to <see cref="SignificantVersion"/> object.
        /// </summary>
        /// <param name="version">String to convert.</param>
        /// <returns><see cref="SignificantVersion"/> object.</returns>
        public static implicit operator SignificantVersion(string version)
        {
            // This implicit conversion can throw, for example on a bad string assigned where a
            // SignificantVersion is expected.
            return ToSignificantVersion(version);
        }

        /// <summary>
        ///     Implicitly converts <see cref="Int64"/> object to <see cref="SignificantVersion"/> object.
        /// </summary>
        /// <param name="version"><see cref="Int64"/> value to convert.</param>
        /// <returns><see cref="SignificantVersion"/> object.</returns>
        public static implicit operator SignificantVersion(long version)
        {
            // Also throws for zero or negative values, so even "SignificantVersion v = 0;" throws.
            return ToSignificantVersion(version);
        }

        /// <summary>
        ///     Implicitly converts <see cref="SignificantVersion"/> object to string.
        /// </summary>
        /// <param name="version"><see cref="SignificantVersion"/> object to convert.</param>
        /// <returns>String.</returns>
        public static implicit operator string(SignificantVersion version)
        {
            return version.ToString();
        }

        /// <summary>
        ///     Implicitly converts <see cref="SignificantVersion"/> object to <see cref="Int64"/> value.
        /// </summary>
        /// <param name="version"><see cref="SignificantVersion"/> object to convert.</param>
        /// <returns><see cref="Int64"/> value.</returns>
        public static implicit operator long(SignificantVersion version)
        {
            // A key converted to a version and back gives the same key for every value from 1 to
            // VersionKeyMax.
            return version.VersionKey;
        }

        /// <summary>
        ///     Compares two <see cref="SignificantVersion"/> objects.
        /// </summary>
        /// 
        /// <param name="v1">Left <see cref="SignificantVersion"/> object for comparition.</param>
        /// <param name="v2">Right <see cref="SignificantVersion"/> object for comparition.</param>
        /// 
        /// <returns>true - versions are equal. false - versions are not equal.</returns>
        public static bool operator ==(SignificantVersion v1, SignificantVersion v2)
        {
            return Compare(v1, v2) == 0;
        }

        /// <summary>
        ///     Compares two <see cref="SignificantVersion"/> objects.
        /// </summary>
        /// 
        /// <param name="v1">Left <see cref="SignificantVersion"/> object for comparition.</param>
        /// <param name="v2">Right <see cref="SignificantVersion"/> object for comparition.</param>
        /// 
        /// <returns>true - versions are not equal. false - versions are equal.</returns>
        public static bool operator !=(SignificantVersion v1, SignificantVersion v2)
        {
            return Compare(v1, v2) != 0;
        }

        /// <summary>
        ///     Compares two <see cref="SignificantVersion"/> objects.
        /// </summary>
        /// 
        /// <param name="v1">Left <see cref="SignificantVersion"/> object for comparition.</param>
        /// <param name="v2">Right <see cref="SignificantVersion"/> object for comparition.</param>
        /// 
        /// <returns>true - v1 is less than v2. false - v1 is bigger than v2.</returns>
        public static bool operator <(SignificantVersion v1, SignificantVersion v2)
        {
            return Compare(v1, v2) < 0;
        }

        /// <summary>
        ///     Compares two <see cref="SignificantVersion"/> objects.
        /// </summary>
        /// 
        /// <param name="v1">Left <see cref="SignificantVersion"/> object for comparition.</param>
        /// <param name="v2">Right <see cref="SignificantVersion"/> object for comparition.</param>
        /// 
        /// <returns>true - v1 is less than or equal to v2. false - v1 is bigger than v2.</returns>
        public static bool operator <=(SignificantVersion v1, SignificantVersion v2)
        {
            return Compare(v1, v2) <= 0;
        }

        /// <summary>
        ///     Compares two <see cref="SignificantVersion"/> objects.
        /// </summary>
        /// 
        /// <param name="v1">Left <see cref="SignificantVersion"/> object for comparition.</param>
        /// <param name="v2">Right <see cref="SignificantVersion"/> object for comparition.</param>
        /// 
        /// <returns>true - v1 is bigger than v2. false - v1 is less than v2.</returns>
        public static bool operator >(SignificantVersion v1, SignificantVersion v2)
        {
            return Compare(v1, v2) > 0;
        }

        /// <summary>
        ///     Compares two <see cref="SignificantVersion"/> objects.
        /// </summary>
        /// 
        /// <param name="v1">Left <see cref="SignificantVersion"/> object for comparition.</param>
        /// <param name="v2">Right <see cref="SignificantVersion"/> object for comparition.</param>
        /// 
        /// <returns>true - v1 is bigger than or equal to v2. false - v1 is less than v2.</returns>
        public static bool operator >=(SignificantVersion v1, SignificantVersion v2)
        {
            return Compare(v1, v2) >= 0;
        }

        /// <summary>
        ///     Compares <see cref="SignificantVersion"/> objects.
        /// </summary>
        /// 
        /// <param name="v1">Left <see cref="SignificantVersion"/> object for comparition.</param>
        /// <param name="v2">Right <see cref="SignificantVersion"/> object for comparition.</param>
        /// 
        /// <returns>1 - v1 is bigger than v2; 0 - they are equal; -1 - v1 is less than v2.</returns>
        public static int Compare(SignificantVersion v1, SignificantVersion v2)
        {
            // Comparing keys orders by major, then minor, then patch, because each part has its
            // own field: 1.9999.0 (199,990,000) is less than 2.0.0 (200,000,000). The result is
            // only -1, 0 or 1.
            if (v1.VersionKey == v2.VersionKey) return 0;
            return v1.VersionKey >= v2.VersionKey ? 1 : -1;
        }

        /// <summary>
        ///     Compares this instance with <see cref="SignificantVersion"/> object.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns>true - objects are equal; otherwise false.</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is SignificantVersion)) 
                return false;
            // Equality is key equality, so the operators, Equals and CompareTo always agree.
            return this == (SignificantVersion) obj;
        }

        /// <summary>
        ///     Returns hashcode of this instance.
        /// </summary>
        /// <returns>Hashcode.</returns>
        public override int GetHashCode()
        {
            // The hash depends only on VersionKey, so it stays consistent with Equals.
            return (int) VersionKey;
        }

        /// <summary>
        ///     Compares this instance with other <see cref="SignificantVersion"/> object.
        /// </summary>
        /// <param name="other">Object to compare.</param>
        /// <returns>1 - this instance is bigger then other object; 0 - objects are equal; -1 - this instance is less then other object.</returns>
        public int CompareTo(SignificantVersion other)
        {
            return Compare(this, other);
        }

        /// <summary>
        ///     string representation of <see cref="SignificantVersion" />.
        /// </summary>
        /// <returns>String.</returns>
        public override string ToString()
        {
            // Always prints three parts; any fourth part given to Parse is not reproduced. "1.2.3"
            // parses back to the same key.
            return $"{Major}.{Minor}.{Patch}";
        }

        /// <summary>
        ///     Compares this instance with other <see cref="SignificantVersion"/> object.
        /// </summary>
        /// 
        /// <param name="other">Object to compare.</param>
        /// 
        /// <returns>
        ///     true - this instance is equal to other object. 
        ///     false - this instance is not equal to other object.
        /// </returns>
        public bool Equals(SignificantVersion other)
        {
            return VersionKey == other.VersionKey;
        }

        /// <summary>
        ///     Converts <see cref="Version"/> object into <see cref="SignificantVersion"/> object.
        /// </summary>
        /// <param name="version"><see cref="Version"/> object to convert.</param>
        /// <returns><see cref="SignificantVersion"/> object.</returns>
        public static SignificantVersion ToSignificantVersion(Version version)
        {
            return new SignificantVersion(version);
        }

        /// <summary>
        ///     Converts string object into <see cref="SignificantVersion"/> object.
        /// </summary>
        /// <param name="version">String to convert.</param>
        /// <returns><see cref="SignificantVersion"/> object.</returns>
        public static SignificantVersion ToSignificantVersion(string version)
        {
            return new SignificantVersion(version);
        }
        
        /// <summary>
        ///     Converts <see cref="Int64"/> value into <see cref="SignificantVersion"/> object.
        /// </summary>
        /// <param name="version"><see cref="Int64"/> value to convert.</param>
        /// <returns><see cref="SignificantVersion"/> object.</returns>
        public static SignificantVersion ToSignificantVersion(long version)
        {
            return new SignificantVersion(version);
        }

        /// <summary>
        ///     Converts this <see cref="SignificantVersion"/> object into <see cref="Int64"/> value.
        /// </summary>
        /// <returns><see cref="Int64"/> value.</returns>
        public long ToInt64()
        {
            return VersionKey;
        }

        /// <summary>
        ///     Regex which validates passed version string.
        /// </summary>
        private static readonly Regex VersionValidationRegex = new Regex(@"^\d{1,9}\.\d{1,9}\.\d{1,9}(\.\d+)?$");

        /// <summary>
        ///     Empty significant version object.
        ///     Equals 0.0.0.
        /// </summary>
        public static readonly SignificantVersion Empty = new SignificantVersion();
    }
}
