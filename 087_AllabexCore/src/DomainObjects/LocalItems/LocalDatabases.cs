using System.Collections.Generic;
using System.Linq;

namespace Allabex.Core.DomainObjects.LocalItems
{
    public class LocalDatabases : LocalItems<LocalDatabase>
    {
        /// <summary>
        /// Names of the databases of the server.
        /// </summary>
        public List<string> GetItemsNames(string server)
        {
            return Items.Where(i => i.Server == server).Select(i => i.Name).Distinct().ToList();
        }
    }
}
