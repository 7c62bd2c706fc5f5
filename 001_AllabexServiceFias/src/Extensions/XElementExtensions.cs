using System.Xml.Linq;

namespace Allabex.ServiceFias.Extensions;

public static class XElementExtensions
{
    /// <summary>
    /// The attribute whose local name equals name ignoring case, or null.
    /// </summary>
    public static XAttribute AttributeOIC(this XElement element, string name)
    {
        return element.Attributes().FirstOrDefault(attribute => attribute.Name.LocalName.EqualsOIC(name));
    }
}
