using System.IO;
using System.Xml.Serialization;
using Allabex.Core.Collections;

namespace Allabex.Meta.DomainObjects.Adapters
{
    /// <summary>
    /// Reads the attributes of the form controls that a schema or a macro gives as XML text.
    /// </summary>
    public static class DocumentEditSchemaAdapter
    {
        private static readonly XmlSerializer s_attrSerializer = new XmlSerializer(typeof(Attr));

        /// <summary>
        /// The sets of the text, which holds &lt;ctrl&gt; and &lt;lbl&gt; elements one after another
        /// (no root); null for no text.
        /// </summary>
        public static Attr ExtractAttributes(string attributes)
        {
            if (string.IsNullOrEmpty(attributes))
            {
                return null;
            }
            using (var reader = new StringReader("<attr>" + attributes + "</attr>"))
            {
                return (Attr)s_attrSerializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Puts the attributes by name into the dictionary; a name given again replaces the value.
        /// </summary>
        public static void ParseAttributes(SerializableDictionary<string, string> attributes, Prop[] props)
        {
            if (props == null)
            {
                return;
            }
            foreach (var prop in props)
            {
                attributes[prop.name] = prop.value;
            }
        }
    }
}
