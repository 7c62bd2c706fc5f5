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
    }
}
