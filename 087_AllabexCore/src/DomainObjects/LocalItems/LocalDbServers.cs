using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.DomainObjects.LocalItems
{
    public class LocalDbServers : LocalItems<LocalDbServer>
    {
        /// <summary>
        /// Names of the servers of the kind of data source.
        /// </summary>
        public List<string> GetItemsNames(int dataSourceType)
        {
            return Items.Where(i => i.DataSourceType == dataSourceType).Select(i => i.Name).Distinct().ToList();
        }
    }
}
