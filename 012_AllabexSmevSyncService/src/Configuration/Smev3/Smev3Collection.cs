/*
 * Keys each Smev3Element by its connection-string name, for lookup and removal in the typed
 * collection.
 */
using System.Configuration;

namespace Allabex.Smev.Sync.Service.Configuration.Smev3
{
    public class Smev3Collection : ConfigurationElementCollection<Smev3Element>
    {
        protected override object GetElementKey(Smev3Element element)
        {
            return element.DbConnectionStringName;
        }
    }
}
