/*
 * Keys each Smev2Element by its connection-string name, for lookup and removal in the typed
 * collection.
 */
using System.Configuration;

namespace Allabex.Smev.Sync.Service.Configuration.Smev2
{
    public class Smev2Collection : ConfigurationElementCollection<Smev2Element>
    {
        protected override object GetElementKey(Smev2Element element)
        {
            return element.DbConnectionStringName;
        }
    }
}
