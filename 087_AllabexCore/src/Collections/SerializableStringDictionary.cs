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
