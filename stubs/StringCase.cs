// Stand-in for the maker's PRIRONOR.ValueMap library, which can't be had here: only the member
// that this project calls.
namespace PRIRONOR.ValueMap
{
    /// <summary>
    ///     How strings are compared.
    /// </summary>
    public enum StringCase
    {
        /// <summary>
        ///     Strings that differ only in case are equal.
        /// </summary>
        IgnoreCase
    }
}
