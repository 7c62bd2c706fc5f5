using System.Collections.Generic;

namespace Allabex.Core.Collections
{
    /// <summary>
    /// Rows of a list as dictionaries of field name to value of the row type <typeparamref name="T"/>
    /// (a <see cref="DictionaryList"/> converts to it: rows that are not a <typeparamref name="T"/> already are copied into one).
    /// </summary>
    public class DataList<T> : List<T> where T : Dictionary<string, object>, new()
    {
        public DataList()
        {
        }

        public DataList(IEnumerable<T> rows)
            : base(rows)
        {
        }

        public static explicit operator DataList<T>(DictionaryList list)
        {
            if (list == null)
                return null;
            var result = new DataList<T>();
            foreach (var row in list)
            {
                var typed = row as T;
                if (typed == null && row != null)
                {
                    typed = new T();
                    foreach (var pair in row)
                        typed.Add(pair.Key, pair.Value);
                }
                result.Add(typed);
            }
            return result;
        }
    }
}
