using System.Xml;

namespace Allabex.SMEV.DomainObjects.Smev3
{
    /// <summary>
    /// A stored outgoing message picked for sending.
    /// </summary>
    [Serializable]
    public abstract class Smev3Send
    {
        public int Link { get; set; }

        public Smev3EnvType EnvType { get; set; }

        /// <summary>
        /// Message id; a new one is set right before sending.
        /// </summary>
        public Guid? MessageId { get; set; }

        public string MessagePrimaryContent { get; set; }

        /// <summary>
        /// The content as an XML element, or null when there is none.
        /// </summary>
        public XmlElement GetMessagePrimaryContent()
        {
            if (string.IsNullOrEmpty(MessagePrimaryContent))
                return null;

            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(MessagePrimaryContent);
            return document.DocumentElement;
        }
    }
}
