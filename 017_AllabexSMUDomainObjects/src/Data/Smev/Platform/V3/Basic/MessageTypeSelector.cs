/*
 * Holds the parameters for selecting SMEV messages and converts them to and from XML in the SMEV 3
 * basic namespace for the stored Version. The xml constructor reads the Id attribute of the
 * MessageTypeSelector element plus four child values. GetXml starts from the empty root built by
 * MessageTypeSelectorBase and appends a child only for each value that is set, so an object read
 * from XML can be written back in the same shape.
 */
using System;
using System.Xml;
using JetBrains.Annotations;
using Allabex.SMU.Utils;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Параметры выбора СМЭВ-сообщений
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class MessageTypeSelector : MessageTypeSelectorBase
    {
        /// <summary>
        /// Namespace целевого веб-сервиса 
        /// </summary>
        public Uri NamespaceUri;

        /// <summary>
        /// Корневой элемент целевого веб-сервиса
        /// </summary>
        public string RootElementLocalName;

        /// <summary>
        /// Метка времени
        /// </summary>
        public DateTime Timestamp;

        /// <summary>
        /// Идентификатор сообщения, по которому производится формирование подписи
        /// </summary>
        public string Id;

        /// <summary>
        /// Узел информационной системы, ответы которому выбираются (необязательный)
        /// </summary>
        public string NodeID;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public MessageTypeSelector()
        {
        }

        /// <summary>
        /// Конструктор приведения из xml
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="version"></param>
        public MessageTypeSelector(XmlDocument xmlDocument, string version)
        {
            // Version is set first because every namespace lookup below, and later in GetXml,
            // resolves through it.
            Version = version;

            Id = xmlDocument.GetElementByTagName("MessageTypeSelector", Namespaces.Smev3BasicNameSpace(version)).GetAttribute("Id");

            // new Uri throws if the element text is null or not an absolute URI, so a selector
            // without a valid NamespaceUri cannot be built from XML.
            NamespaceUri = new Uri(xmlDocument.GetElementValue<string>("NamespaceUri", Namespaces.Smev3BasicNameSpace(Version)));

            RootElementLocalName = xmlDocument.GetElementValue<string>("RootElementLocalName", Namespaces.Smev3BasicNameSpace(Version));

            Timestamp = xmlDocument.GetElementValue<DateTime>("Timestamp", Namespaces.Smev3BasicNameSpace(Version));

            NodeID = xmlDocument.GetElementValue<string>("NodeID", Namespaces.Smev3BasicNameSpace(Version));
        }

        /// <summary>
        /// Получить xml
        /// </summary>
        /// <returns></returns>
        public override XmlDocument GetXml()
        {
            var xmlDocument = base.GetXml();

            xmlDocument.DocumentElement.SetAttribute("Id", Id);

            if (NamespaceUri != null)
            {
                // OriginalString keeps the text exactly as it was parsed, not Uri's normalized
                // form.
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "NamespaceUri", Namespaces.Smev3BasicNameSpace(Version), NamespaceUri.OriginalString);
            }

            if (RootElementLocalName != null)
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "RootElementLocalName", Namespaces.Smev3BasicNameSpace(Version), RootElementLocalName);
            }

            // Timestamp is written in the sortable "s" format, which has whole seconds and no time
            // zone offset, so fractional seconds and the DateTime Kind are lost on a round trip.
            if (!Timestamp.IsNullOrDBNullOrEmpty())
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "Timestamp", Namespaces.Smev3BasicNameSpace(Version), Timestamp.ToString("s"));
            }

            // NodeID uses an emptiness check, unlike the null checks above. An empty NodeID is
            // left out, while an empty RootElementLocalName is still written as an empty element.
            if (!string.IsNullOrEmpty(NodeID))
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "NodeID", Namespaces.Smev3BasicNameSpace(Version), NodeID);
            }

            return xmlDocument;
        }
    }
}
