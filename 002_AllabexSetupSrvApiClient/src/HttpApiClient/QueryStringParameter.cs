/*
 * A single query name with its values, copied into a read-only list when the object is built.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Allabex.SetupSrv.ApiClient.HttpApiClient
{
    public class QueryStringParameter
    {
        public string Name { get; }
        public ReadOnlyCollection<string> Values { get; }

        public QueryStringParameter(string name, IEnumerable<string> values)
        {
            Name = name;
            // ToList copies the input, so later changes to the source sequence don't show up here.
            Values = new ReadOnlyCollection<string>(values.ToList());
        }
    }
}
