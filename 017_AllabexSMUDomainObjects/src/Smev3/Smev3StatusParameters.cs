/*
 * Converts status parameters from a dictionary to XML text and back. Null or empty input gives
 * null in both directions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Allabex.SMU.DomainObjects.Smev3
{
    /// <summary> Параметры статуса СМЭВ 3 в БД: XML &lt;parameters&gt;&lt;parameter key="..."&gt;значение&lt;/parameter&gt;...; пустые - null </summary>
    public static class Smev3StatusParameters
    {
        public static string Serialize(Dictionary<string, string> parameters)
        {
            // A null or empty dictionary gives null rather than an empty parameters element.
            if (parameters == null || parameters.Count == 0)
                return null;

            var root = new XElement("parameters",
                parameters.Select(parameter => new XElement("parameter", new XAttribute("key", parameter.Key), parameter.Value ?? string.Empty)));
            return root.ToString(SaveOptions.DisableFormatting);
        }

        public static Dictionary<string, string> Deserialize(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return null;

            // Only the direct parameter children are read. Malformed XML makes Parse throw. A
            // repeated key, or a parameter without a key attribute (which gives a null key), makes
            // ToDictionary throw.
            return XElement.Parse(xml)
                .Elements("parameter")
                .ToDictionary(element => (string)element.Attribute("key"), element => element.Value);
        }
    }
}
