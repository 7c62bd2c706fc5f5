using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Reading an XSD schema of documents: the xs:element declarations, which of them are tables
    /// (complex types) and which columns (simple types).
    /// </summary>
    public static class XsdExtensions
    {
        public static readonly XNamespace Xs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>All xs:element declarations of the schema.</summary>
        public static IEnumerable<XElement> XsdElements(this XDocument xsd)
        {
            return xsd.Descendants(Xs + "element");
        }

        /// <summary>
        /// The xs:element declarations nested directly in <paramref name="element"/> (not in the
        /// elements nested in it).
        /// </summary>
        public static IEnumerable<XElement> XsdElements(this XElement element)
        {
            return element.Descendants(Xs + "element")
                .Where(e => e.Ancestors(Xs + "element").FirstOrDefault() == element);
        }

        public static string XsdName(this XElement element)
        {
            var name = element.Attribute("name");
            return name == null ? null : name.Value;
        }

        /// <summary>A table: an element of a complex type.</summary>
        public static bool XsdIsElementTable(this XElement element)
        {
            return element.Name == Xs + "element" && element.Element(Xs + "complexType") != null;
        }

        /// <summary>A column: an element of a simple type.</summary>
        public static bool XsdIsElementColumn(this XElement element)
        {
            return element.Name == Xs + "element" && element.Element(Xs + "complexType") == null;
        }
    }
}
