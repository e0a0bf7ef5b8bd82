using System;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    ///     Static class which helps to compare two printout model versions.
    /// </summary>
    public static class PrintoutModelVersionsComparer
    {
        /// <summary>
        ///     Returns incompatibility level between two versions. 
        /// </summary>
        /// <remarks>
        ///     Returned value could be treat as relative incompatibility level. 
        ///     If Int32.MaxValue returned then x is completly incompatible with y. 
        ///     If returned value is 0 then versions are 
        ///     identical. In other cases, 0 lates complitble version is, 
        ///     bigger value - more different versions are.
        /// </remarks>
        /// <param name="x">Some significant version to compare.</param>
        /// <param name="y">Another significant version to compare.</param>
        /// <returns><see cref="Int32"/> value.</returns>
        public static int VersionDifferenceLevel(SignificantVersion x, SignificantVersion y)
        {
            // A different major means the versions are incompatible.
            if (x.Major != y.Major)
                return Int32.MaxValue;

            if (x.Minor == y.Minor)
            {
                // For the same minor the level is the patch distance in either direction; 2.5.1
                // against 2.5.4 gives 3.
                if (x.Patch == y.Patch)
                    return 0;
                return Math.Abs(x.Patch - y.Patch);
            }
            // Only a y with a lower minor is graded: 2.5.x against 2.3.x gives 2000, while 2.3.x
            // against 2.5.x gives MaxValue. A patch gap above 1000 ranks worse than one minor
            // step.
            if (x.Minor > y.Minor)
                return (x.Minor - y.Minor) * 1000;
            return Int32.MaxValue;
        }

        /// <summary>
        ///     Checks if two versions are compatible.
        /// </summary>
        /// <param name="x">Significant version to compare.</param>
        /// <param name="y">Another significant version to compare.</param>
        /// <returns>true - versions are compatible; otherwise false.</returns>
        public static bool VersionsEqual(SignificantVersion x, SignificantVersion y)
        {
            // Not symmetric: (2.5.0, 2.3.0) gives true, but (2.3.0, 2.5.0) gives false.
            return (VersionDifferenceLevel(x, y) < Int32.MaxValue);
        }
    }
}
