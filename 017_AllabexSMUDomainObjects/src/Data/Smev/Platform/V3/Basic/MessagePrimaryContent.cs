using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ConvertExtension = Allabex.SMU.Utils.Extensions.ConvertExtension;
using XmlUtils = Allabex.SMU.Utils.Utils.XmlUtils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>	Основное содержимое сообщения. </summary>
    [Serializable]
    public class MessagePrimaryContent : MessagePrimaryContentBase
    {
        /// <summary>	(Необязательный) Полезная нагрузка. </summary>
        public List<string> Data;

        /// <summary>	(Необязательный) Id. </summary>
        public string Id;

        /// <summary>	Initializes a new instance of the <see cref="MessagePrimaryContent" /> class. </summary>
        public MessagePrimaryContent() { }

        /// <summary>	Initializes a new instance of the <see cref="MessagePrimaryContent" /> class. </summary>
        /// <param name="xmlDocument">	Экземпляр xml документа. </param>
        /// <param name="version">	Версия. </param>
        public MessagePrimaryContent(XmlDocument xmlDocument, string version)
        {
            // Version sets the basic namespace for the search.
            Version = version;
            // Only the element returned by this lookup is read. If it is absent, Data and Id stay
            // null.
            var xmlElement = XmlUtils.GetElementByTagName(xmlDocument, "MessagePrimaryContent", Namespaces.Smev3BasicNameSpace(Version));
            if (xmlElement != null)
            {
                // GetAttribute returns an empty string, not null, when Id is missing.
                Id = xmlElement.GetAttribute("Id");
                Data = new List<string>();
                // Each child element is kept as raw outer XML so arbitrary payload markup survives
                // unchanged; comments and text between them are skipped.
                foreach (XmlElement element in xmlElement.ChildNodes.OfType<XmlElement>())
                    Data.Add(element.OuterXml);
            }
        }

        /// <summary>	Возвращает xml документ. </summary>
        /// <returns>	Xml документ. </returns>
        public override XmlDocument GetXml()
        {
            // The base supplies the outer element; the derived code only appends payload roots to
            // it.
            var xmlDocument = base.GetXml();

            // A null Data list writes just the empty outer element.
            if (xmlDocument.DocumentElement != null && Data != null)
            {
                foreach (var data in Data)
                {
                    // Null or empty payload strings are skipped instead of being passed to
                    // LoadXml.
                    if (!ConvertExtension.IsNullOrDBNullOrEmpty(data))
                    {
                        var xml = new XmlDocument();
                        // Each payload must be well-formed XML with one root, or LoadXml throws.
                        xml.LoadXml(data);
                        // A non-empty Id is copied onto every payload root, overwriting any Id
                        // attribute already there.
                        if (!ConvertExtension.IsNullOrDBNullOrEmpty(Id) && xml.DocumentElement != null)
                            xml.DocumentElement.SetAttribute("Id", Id);

                        // Payload roots are appended in list order.
                        XmlUtils.AddChildElement(xmlDocument.DocumentElement, xml.DocumentElement);
                    }
                }
            }

            return xmlDocument;
        }

        /// <summary>	Получает ответ. </summary>
        /// <param name="response">	Ответ. </param>
        /// <returns>	Результат выполнения операции. </returns>
        public override AdapterOperationResult GetResponse(out string response)
        {
            // A null Data list is treated as empty. More than one payload is reported as an error, because a
            // single response is expected.
            if (Data != null && Data.Count > 1)
            {
                response = "Несколько ответов";
                return AdapterOperationResult.Error;
            }
            // Exactly one payload is returned as the response in its raw XML form.
            if (Data != null && Data.Count == 1)
            {
                response = Data.First();
                return AdapterOperationResult.Result;
            }

            // An empty or null list means no payload yet, so the result is Accepted with an empty
            // response.
            response = string.Empty;
            return AdapterOperationResult.Accepted;
        }
    }
}
