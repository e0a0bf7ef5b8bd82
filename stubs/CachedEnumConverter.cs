// Stand-in for the maker's PRIRONOR.ValueMap library, which can't be had here: only the member
// that this project calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.ValueMap.EnumConverting
{
    /// <summary>
    ///     Creates enum converters whose name lookup is built once per enum type and case rule.
    /// </summary>
    public static class CachedEnumConverter
    {
        public static IEnumConverter<T> Create<T>(StringCase stringCase) where T : struct, Enum
        {
            return (IEnumConverter<T>)Converters.GetOrAdd((typeof(T), stringCase), key => new Converter<T>(key.Item2));
        }

        private static readonly ConcurrentDictionary<(Type, StringCase), object> Converters = new ConcurrentDictionary<(Type, StringCase), object>();

        private sealed class Converter<T> : IEnumConverter<T> where T : struct, Enum
        {
            public Converter(StringCase stringCase)
            {
                var comparer = stringCase == StringCase.IgnoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
                _lookup = Enum.GetNames<T>().ToDictionary(x => x, Enum.Parse<T>, comparer);
            }

            public T ConvertToEnum(string value)
            {
                if (value != null && _lookup.TryGetValue(value, out var result))
                    return result;
                throw new ArgumentException($"'{value}' is no member of {typeof(T).Name}", nameof(value));
            }

            private readonly Dictionary<string, T> _lookup;
        }
    }
}
