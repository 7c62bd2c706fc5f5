using System;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>	Подтверждение. </summary>
    [Serializable]
    public class AckTargetMessage : AckTargetMessageBase
    {
        /// <summary>	Id. </summary>
        public string Id;

        /// <summary>	Идентификатор сообщения. </summary>
        public string MessageId;

        /// <summary>	Подтверждено ли? </summary>
        public bool Accepted;

        /// <summary>	Initializes a new instance of the <see cref="AckTargetMessage" /> class. </summary>
        public AckTargetMessage()
        {
            // A new acknowledgement made with this constructor is accepted by default.
            Accepted = true;
        }

        /// <summary>	Initializes a new instance of the <see cref="AckTargetMessage" /> class. </summary>
        /// <param name="messageId">	Идентификатор сообщения. </param>
        public AckTargetMessage(string messageId)
        {
            // A new acknowledgement made with this constructor is accepted by default.
            Accepted = true;
            MessageId = messageId;
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // The root is a prefixed AckTargetMessage element in the message-exchange types namespace.
            var xmlDocument = base.GetXml();
            if (xmlDocument.DocumentElement != null)
            {
                // Id is written as an attribute even when null.
                xmlDocument.DocumentElement.SetAttribute("Id", Id);
                // Accepted is written as the lowercase literal "true" or "false", not the .NET
                // bool text.
                xmlDocument.DocumentElement.SetAttribute("accepted", Accepted ? "true" : "false");
                // The message id is the element's text content, not a child element.
                xmlDocument.DocumentElement.InnerText = MessageId;
            }
            return xmlDocument;
        }
    }

    /// <summary>	Подтверждение base. </summary>
    [Serializable]
    public abstract class AckTargetMessageBase
    {
        /// <summary>	Версия. </summary>
        public string Version;

        /// <summary>	Возвращает базовый xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public virtual XmlDocument GetXml()
        {
            var xmlDocument = new XmlDocument();
            // This root uses the ns2 prefix instead of a default namespace, so its children would
            // not pick up the namespace implicitly.
            xmlDocument.LoadXml(string.Format(@"<ns2:AckTargetMessage xmlns:ns2=""{0}""></ns2:AckTargetMessage>", Namespaces.Smev3NameSpace(Version)));
            return xmlDocument;
        }
    }
}
