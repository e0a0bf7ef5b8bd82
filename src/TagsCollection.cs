using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PRIRONOR.ValueMap;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    /// <summary>
    ///     Read only collection of strings.
    /// </summary>
    public class TagsCollection : IReadOnlyCollection<string>
    {
        /// <summary>
        ///     Creates new instance of <see cref="TagsCollection"/> object.
        /// </summary>
        /// <param name="initial">Initial values to store in collection.</param>
        public TagsCollection(params string[] initial)
            : this((IEnumerable<string>) initial)
        {
        }

        /// <summary>
        ///     Creates new instance of <see cref="TagsCollection"/> object.
        /// </summary>
        /// <param name="initial">Initial values to store in collection.</param>
        public TagsCollection(IEnumerable<string> initial)
        {
            // A null sequence, or a null or empty element, throws. Duplicates are removed by
            // Distinct using IgnoreCase wrappers, so Count counts distinct tags.
            if (initial == null)
                throw new ArgumentNullException(nameof(initial));

            _tags = initial
                .Select(x =>
                {
                    if (string.IsNullOrEmpty(x))
                        throw new ArgumentNullException(nameof(initial));
                    return new HashcodeStringWrapper(x, StringCase.IgnoreCase);
                })
                .Distinct()
                .ToArray();
        }

        /// <summary>
        ///     Creates new instance of <see cref="TagsCollection"/> object.
        /// </summary>
        /// <param name="sourceTags">Initial values to store in collection.</param>
        private TagsCollection(HashcodeStringWrapper[] sourceTags)
        {
            // The array is stored as given. Every caller passes a freshly built array held nowhere
            // else, so the instance stays unchanged after construction.
            _tags = sourceTags;
        }
        /// <inheritdoc/>
        public IEnumerator<string> GetEnumerator()
        {
            return _tags.Select(x => x.Value).GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // A comma inside a tag is written as "\," and a backslash as "\\" so that Parse can split
            // on it. Tags "a,b" and "c" give "a\,b,c"; an empty collection gives "".
            return _tags.Length > 0
                ? string.Join(",", _tags.Select(x => x.Value.Replace("\\", "\\\\").Replace(",", "\\,")))
                : string.Empty;
        }

        /// <summary>
        ///     Parses given <paramref name="value"/> into collection.
        /// </summary>
        /// <param name="value">String to parse.</param>
        /// <returns><see cref="TagsCollection"/> object.</returns>
        public static TagsCollection Parse(string value)
        {
            // Null or empty input gives the shared Empty. Splitting happens only on unescaped
            // commas, empty pieces are dropped ("a,,b" gives a and b), and "\," and "\\" are
            // restored to "," and "\".
            if (string.IsNullOrEmpty(value))
                return Empty;
            return new TagsCollection(SplitRegex.Split(value).Where(x=>!string.IsNullOrEmpty(x)).Select(x=>UnescapeRegex.Replace(x, "$1")));
        }

        /// <summary>
        ///     Contains empty <see cref="TagsCollection"/> object.
        /// </summary>
        public static readonly TagsCollection Empty = new TagsCollection();

        /// <summary>
        ///     Adds new string to the collection. Returns new <see cref="TagsCollection" /> object.
        /// </summary>
        /// <param name="tag">String to add.</param>
        /// <returns><see cref="TagsCollection"/>.</returns>
        public TagsCollection Add(string tag)
        {
            // Returns this when the tag is already present, so a reference comparison shows
            // whether anything changed.
            return TryAdd(tag, out var collection) ? collection : this;
        }

        /// <summary>
        ///     Tries to add new string to the collection.
        /// </summary>
        /// <param name="tag">String to add.</param>
        /// <param name="collection">New <see cref="TagsCollection"/> object. null - if string wasn't added.</param>
        /// <returns>true - string was added; false - otherwise.</returns>
        public bool TryAdd(string tag, out TagsCollection collection)
        {
            // A null or empty tag throws here, whereas Contains simply returns false for it.
            if (string.IsNullOrEmpty(tag))
                throw new ArgumentNullException(nameof(tag));

            if (Contains(tag))
            {
                collection = null;
                return false;
            }

            // The tag is appended at the end of a new array; this instance is not modified.
            var newValue = _tags.Concat(new[] {new HashcodeStringWrapper(tag, StringCase.IgnoreCase)}).ToArray();
            collection = new TagsCollection(newValue);
            return true;
        }

        /// <summary>
        ///     Adds new strings to the collection. 
        /// </summary>
        /// <param name="tags">Strings to add.</param>
        /// <returns><see cref="TagsCollection"/>.</returns>
        public TagsCollection AddMany(params string[] tags)
        {
            return AddMany((IEnumerable<string>)tags);
        }

        /// <summary>
        ///     Adds new strings to the collection.
        /// </summary>
        /// <param name="tags">Strings to add.</param>
        /// <returns><see cref="TagsCollection"/>.</returns>
        public TagsCollection AddMany(IEnumerable<string> tags)
        {
            if (tags == null)
                throw new ArgumentNullException(nameof(tags));

            return TryAddMany(tags, out var collection) ? collection : this;
        }

        /// <summary>
        ///     Tries to add new strings.
        /// </summary>
        /// <param name="tags">String to add.</param>
        /// <param name="collection">New <see cref="TagsCollection"/> object. null - strings wasn't added.</param>
        /// <returns>true - strings was added; false - otherwise.</returns>
        public bool TryAddMany(IEnumerable<string> tags, out TagsCollection collection)
        {
            if (tags == null)
                throw new ArgumentNullException(nameof(tags));

            // Select is lazy, so this null check runs during the ToArray call below.
            var newValues = tags.Select(x =>
            {
                if (string.IsNullOrEmpty(x))
                    throw new ArgumentNullException(nameof(tags));
                return new HashcodeStringWrapper(x, StringCase.IgnoreCase);
            });


            // Distinct drops both tags already present and repeats within the input. If nothing
            // new remains, the length is unchanged and the result is false with a null collection.
            var result = _tags.Concat(newValues).Distinct().ToArray();
            if (result.Length <= _tags.Length)
            {
                collection = null;
                return false;
            }

            collection = new TagsCollection(result);
            return true;
        }

        /// <summary>
        ///     Checks if <paramref name="tag"/> is present is the collection.
        /// </summary>
        /// <param name="tag">String to find.</param>
        /// <returns>true - items presents in collection; otherwise false.</returns>
        public bool Contains(string tag)
        {
            // Null or empty returns false instead of throwing.
            return !string.IsNullOrEmpty(tag) &&
                   _tags.Contains(new HashcodeStringWrapper(tag, StringCase.IgnoreCase));
        }

        /// <summary>
        ///     Removes tag from collection. Returns new <see cref="TagsCollection" /> object.
        /// </summary>
        /// <param name="tag">String to remove.</param>
        /// <returns><see cref="TagsCollection"/>.</returns>
        public TagsCollection Remove(string tag)
        {
            return TryRemove(tag, out var collection) ? collection : this;
        }

        /// <summary>
        ///     Tries to remove string from the collection.
        /// </summary>
        /// <param name="tag">String to remove.</param>
        /// <param name="collection">New <see cref="TagsCollection"/> object. null - string wasn't removed.</param>
        /// <returns>true - string was removed; false - otherwise.</returns>
        public bool TryRemove(string tag, out TagsCollection collection)
        {
            // A null or empty tag throws, matching TryAdd.
            if (string.IsNullOrEmpty(tag))
                throw new ArgumentNullException(nameof(tag));

            //  if collection doesn't contains said value
            if (!Contains(tag))
            {
                collection = null;
                return false;
            }

            //  remove value
            var result = _tags.Except(new[] {new HashcodeStringWrapper(tag, StringCase.IgnoreCase)}).ToArray();
            collection = new TagsCollection(result);
            return true;
        }

        /// <summary>
        ///     Collection values.
        /// </summary>
        private readonly HashcodeStringWrapper[] _tags;

        /// <summary>
        ///     Splits the string.
        /// </summary>
        private static readonly Regex SplitRegex = new Regex("(?<=(?<!\\\\)(?:\\\\\\\\)*),");

        /// <summary>
        ///     Finds an escaped backslash or comma.
        /// </summary>
        private static readonly Regex UnescapeRegex = new Regex("\\\\([\\\\,])");

        /// <inheritdoc />
        public int Count => _tags.Length;
    }
}
