using System.Collections.Generic;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// Rows as dictionaries of field name to value.
    /// </summary>
    public class DictionaryList : List<Dictionary<string, object>>
    {
        public DictionaryList()
        {
        }

        public DictionaryList(IEnumerable<Dictionary<string, object>> rows)
            : base(rows)
        {
        }

        /// <summary>
        /// The rows as serializable dictionaries (rows that are not one already are copied into one).
        /// </summary>
        public static explicit operator List<SerializableDictionary<string>>(DictionaryList list)
        {
            if (list == null)
            {
                return null;
            }
            return list.ConvertAll(row => row as SerializableDictionary<string> ?? (row == null ? null : new SerializableDictionary<string>(row)));
        }
    }
}
