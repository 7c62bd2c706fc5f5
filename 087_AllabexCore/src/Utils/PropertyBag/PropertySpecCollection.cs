using System.Collections.ObjectModel;

namespace Allabex.Core.Utils.PropertyBag
{
    /// <summary>
    /// The properties of a <see cref="PropertyBag"/>, in the order they are shown.
    /// </summary>
    public class PropertySpecCollection : Collection<PropertySpec>
    {
    }
}
