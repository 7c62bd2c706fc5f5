using System.Collections.Generic;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// A row of selected values by field name, as the older screens read a selected row
    /// (<see cref="SerializableDictionary{TKey}"/> of string keys converts to it with its values).
    /// </summary>
    public class SerializableDictionary : Dictionary<string, object>
    {
        public SerializableDictionary()
        {
        }

        public SerializableDictionary(IDictionary<string, object> dictionary)
            : base(dictionary)
        {
        }

        public static explicit operator SerializableDictionary(SerializableDictionary<string> values)
        {
            return values == null ? null : new SerializableDictionary(values);
        }
    }
}
