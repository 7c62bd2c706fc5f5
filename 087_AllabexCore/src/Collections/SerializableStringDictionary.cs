using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// A string to string dictionary that serializes between the client and the server.
    /// </summary>
    [Serializable]
    public class SerializableStringDictionary : Dictionary<string, string>
    {
        /// <summary>
        /// Whether the dictionary has no entries.
        /// </summary>
        public bool IsEmpty => Count == 0;

        /// <summary>
        /// The entries; values added through it are kept as their invariant text. Setting it replaces the
        /// entries with the given ones.
        /// </summary>
        public Entries Dictionary
        {
            get => new Entries(this);
            set
            {
                var values = new List<KeyValuePair<string, string>>(value);
                Clear();
                foreach (var pair in values)
                    this[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// The entries of the dictionary, taking values of any type.
        /// </summary>
        public sealed class Entries : IEnumerable<KeyValuePair<string, string>>
        {
            private readonly SerializableStringDictionary m_owner;

            internal Entries(SerializableStringDictionary owner)
            {
                m_owner = owner;
            }

            public int Count => m_owner.Count;

            public void Add(string key, object value)
            {
                m_owner[key] = value is System.IFormattable formattable
                    ? formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture)
                    : value?.ToString();
            }

            public ICollection<string> Keys => m_owner.Keys;

            public object this[string key] => m_owner[key];

            public bool ContainsKey(string key) => m_owner.ContainsKey(key);

            public bool TryGetValue(string key, out object value)
            {
                var found = m_owner.TryGetValue(key, out var text);
                value = text;
                return found;
            }

            public bool Remove(string key) => m_owner.Remove(key);

            public void Clear() => m_owner.Clear();

            /// <summary>
            /// Entries of values of any type, kept as their invariant text.
            /// </summary>
            public static implicit operator Entries(Dictionary<string, object> values)
            {
                var entries = new Entries(new SerializableStringDictionary());
                foreach (var pair in values)
                    entries.Add(pair.Key, pair.Value);
                return entries;
            }

            public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => m_owner.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        }

        public SerializableStringDictionary()
        {
        }

        /// <summary>
        /// Adds the value as text: a date as "yyyy-MM-ddTHH:mm:ss", other values in the invariant
        /// culture; null stays null.
        /// </summary>
        public void Add(string key, object value)
        {
            base.Add(key, value is DateTime date
                ? date.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)
                : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

#if NETFRAMEWORK
        protected SerializableStringDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
#endif
    }
}
