// Stand-in for the maker's PRIRONOR.ValueMap library, which can't be had here: only the members
// that this project calls.
using System;

namespace PRIRONOR.ValueMap
{
    /// <summary>
    ///     Wraps a string so that its equality and hash code follow the given case rule.
    /// </summary>
    public sealed class HashcodeStringWrapper : IEquatable<HashcodeStringWrapper>
    {
        public HashcodeStringWrapper(string value, StringCase stringCase)
        {
            Value = value;
            _comparer = stringCase == StringCase.IgnoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
        }

        public string Value { get; }

        public bool Equals(HashcodeStringWrapper other)
        {
            return other != null && _comparer.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as HashcodeStringWrapper);
        }

        public override int GetHashCode()
        {
            return _comparer.GetHashCode(Value);
        }

        private readonly StringComparer _comparer;
    }
}
