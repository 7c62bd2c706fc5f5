using System;
using System.Collections.Generic;
using System.Globalization;

namespace Allabex.Core.Configuration
{
    /// <summary>
    /// The named values of a configuration section, kept as invariant strings: a property of a
    /// section reads its value with a default for a missing key and writes it back by name.
    /// </summary>
    [Serializable]
    public class SettingsSection
    {
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        /// <summary>
        /// Names of the values held, in the order they were first set.
        /// </summary>
        public IEnumerable<string> Keys
        {
            get { return m_values.Keys; }
        }

        /// <summary>
        /// The value of the key; null when it is not set. Setting stores the value under the key.
        /// </summary>
        public string this[string key]
        {
            get { return Get(key, null); }
            set { Set(key, value); }
        }

        public bool Contains(string key)
        {
            return m_values.ContainsKey(key);
        }

        public string Get(string key, string defaultValue)
        {
            string value;
            return m_values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public bool Get(string key, bool defaultValue)
        {
            string value;
            return m_values.TryGetValue(key, out value) && !string.IsNullOrEmpty(value) ? bool.Parse(value) : defaultValue;
        }

        public int Get(string key, int defaultValue)
        {
            string value;
            return m_values.TryGetValue(key, out value) && !string.IsNullOrEmpty(value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        /// <summary>
        /// The value of the key as a member of the enumeration (by its name, in any case, or its number);
        /// null when it is not set or names no member.
        /// </summary>
        public T? Get<T>(string key) where T : struct
        {
            string value;
            T result;
            return m_values.TryGetValue(key, out value) && !string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out result) ? result : null;
        }

        public void Set(string key, string value)
        {
            m_values[key] = value;
        }

        public void Set(string key, bool value)
        {
            m_values[key] = value.ToString();
        }

        public void Set(string key, int value)
        {
            m_values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public void Remove(string key)
        {
            m_values.Remove(key);
        }

        public void Clear()
        {
            m_values.Clear();
        }
    }
}
