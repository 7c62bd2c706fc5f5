/*
 * Holds the configured elements of this section and identifies each one by its database connection
 * string name.
 */
using Allabex.Core.Configuration;

namespace Allabex.Smev.Sync.Service.Configuration.Smev3Old
{
    public class Smev3OldCollection : ConfigurationElementCollection<Smev3OldElement>
    {
        protected override object GetElementKey(Smev3OldElement element)
        {
            return element.DbConnectionStringName;
        }
    }
}
