// Stand-in for the maker's PRIRONOR.ValueMap library, which can't be had here: only the member
// that this project calls.
namespace PRIRONOR.ValueMap.EnumConverting
{
    /// <summary>
    ///     Converts strings to members of the enum <typeparamref name="T"/>.
    /// </summary>
    public interface IEnumConverter<T>
    {
        /// <summary>
        ///     Returns the member named <paramref name="value"/>; throws ArgumentException for a name that is no member.
        /// </summary>
        T ConvertToEnum(string value);
    }
}
