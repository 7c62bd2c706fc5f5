using System.Xml.Linq;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// Stores status parameters (key and value pairs) as XML text:
    /// &lt;parameters&gt;&lt;parameter key="..."&gt;value&lt;/parameter&gt;&lt;/parameters&gt;.
    /// </summary>
    public static class Smev3StatusParameters
    {
        /// <summary>
        /// The XML text of the parameters; null when there are none.
        /// </summary>
        public static string Serialize(Dictionary<string, string> parameters)
        {
            if (parameters == null || parameters.Count == 0)
                return null;

            var root = new XElement("parameters",
                parameters.Select(parameter => new XElement("parameter", new XAttribute("key", parameter.Key), parameter.Value ?? string.Empty)));
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// The parameters read back from XML text; null for empty text.
        /// </summary>
        public static Dictionary<string, string> Deserialize(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return null;

            return XElement.Parse(xml)
                .Elements("parameter")
                .ToDictionary(element => (string)element.Attribute("key"), element => element.Value);
        }
    }
}
