using System.Collections.Generic;
using System.Linq;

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
        /// The names of the fields the selected rows carry (each once, in the order they first appear).
        /// </summary>
        public IEnumerable<string> GetColumnNamesForSelect()
        {
            return this.Where(row => row != null).SelectMany(row => row.Keys).Distinct().ToList();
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
