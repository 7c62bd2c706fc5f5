/*
 * Holds the reason a request was rejected: it reads the reason from SMEV 3 XML, writes it back,
 * and turns it into response text together with AdapterOperationResult.Reject. The root element
 * comes from RequestRejectedBase in the basic namespace, while the child elements are read and
 * written in the namespace from Smev3NameSpace.
 */
using System;
using System.Xml;
using JetBrains.Annotations;
using Allabex.SMU.Utils;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic
{
    /// <summary>
    /// Описание элемента класса <see cref="RequestRejectedBase"/>
    /// </summary>
    [Serializable, UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class RequestRejected : RequestRejectedBase
    {
        /// <summary>
        /// Код причины отказа
        /// </summary>
        public string RejectionReasonCode;

        /// <summary>
        /// Причина отказа
        /// </summary>
        public string RejectionReason;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public RequestRejected()
        {
        }

        /// <summary>
        /// Конструктор приведения из xml
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="version"></param>
        public RequestRejected(XmlDocument xmlDocument, string version)
        {
            Version = version;

            var nameSpace = Namespaces.Smev3NameSpace(Version);

            RejectionReasonCode = xmlDocument.GetElementValue<string>("RejectionReasonCode", nameSpace);

            // If RejectionReason is null or empty, the text falls back to
            // RejectionReasonDescription. GetXml then writes that text under the RejectionReason
            // name.
            RejectionReason = xmlDocument.GetElementValue<string>("RejectionReason", nameSpace);
            if (string.IsNullOrEmpty(RejectionReason))
            {
                RejectionReason = xmlDocument.GetElementValue<string>("RejectionReasonDescription", nameSpace);
            }
        }

        /// <summary>
        /// Получить xml
        /// </summary>
        /// <returns></returns>
        public override XmlDocument GetXml()
        {
            var xmlDocument = base.GetXml();

            var nameSpace = Namespaces.Smev3NameSpace(Version);

            // Null fields are skipped, but empty strings still produce empty elements.
            if (RejectionReasonCode != null)
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "RejectionReasonCode", nameSpace, RejectionReasonCode);
            }

            if (RejectionReason != null)
            {
                XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "RejectionReason", nameSpace, RejectionReason);
            }

            return xmlDocument;
        }

        /// <summary>
        /// Получение ответа на запрос об отмене обработки запроса
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public override AdapterOperationResult GetResponse(out string response)
        {
            // The code prefix is added only when a code is present. Code X1 with reason "No
            // rights" gives "X1: No rights", and an empty code gives just "No rights". A null
            // reason adds nothing after the prefix.
            response = string.Format("{0}{1}", string.IsNullOrEmpty(RejectionReasonCode) ? string.Empty : string.Format("{0}: ", RejectionReasonCode), RejectionReason);

            // Every call reports a rejection, whatever the fields hold.
            return AdapterOperationResult.Reject;
        }
    }
}
