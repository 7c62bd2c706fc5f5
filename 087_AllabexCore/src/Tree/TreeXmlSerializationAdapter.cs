using System.Xml;
using Newtonsoft.Json;

namespace Allabex.Core.Tree
{
    /// <summary>
    /// Writes and reads the data of one tree node for <see cref="NodeTreeXmlSerializer"/>: the data is kept
    /// as JSON text with its type names, so a node comes back as the same concrete class.
    /// </summary>
    public class TreeXmlSerializationAdapter<T>
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };

        /// <summary>
        /// Writes the node's data as the text of the current element.
        /// </summary>
        public virtual void WriteData(XmlWriter writer, T data)
        {
            writer.WriteString(JsonConvert.SerializeObject(data, Settings));
        }

        /// <summary>
        /// Reads the node's data from the text the writer wrote.
        /// </summary>
        public virtual T ReadData(string text)
        {
            return JsonConvert.DeserializeObject<T>(text, Settings);
        }
    }
}
