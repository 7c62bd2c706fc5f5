/*
 * Saves a registry statement response together with header requisites read from the attachments
 * linked to the same response. Processing passes the info type to the base class, deserializes the
 * root into responseType, and parses the context's Link as an int. The save first searches the
 * attachment XML for a single group_top_requisites block and reads three values from it. It then
 * runs one stored procedure with the request number plus those values. If collecting the
 * requisites fails, the failure is logged and those three parameters are sent as null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Allabex.Core.Data;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.XML.Data.XML.Smev3.ROSREESTR.EGRN.v1_1_2.EgrnStatement_v1_1_2;
using Allabex.SMU.XML.Serialization;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ROSREESTR.EGRN
{
    public class EgrnStatement_v1_1_2_XmlFormat : Smev3XmlFormat
    {
        #region Классы

        /// <summary>
        /// Holds the three header values read from an attachment. The strings may be empty, and
        /// DateFormation is null when the text did not parse as a date.
        /// </summary>
        private class GroupTopRequisites
        {
            public string OrganRegistrRights { get; set; }

            public DateTime? DateFormation { get; set; }

            public string RegistrationNumber { get; set; }
        }

        #endregion

        #region Конструктор

        public EgrnStatement_v1_1_2_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        #endregion

        #region Статические методы

        public static bool IsEgrnStatement_v1_1_2(XmlElement element)
        {
            return element.LocalName == "Response" && element.NamespaceURI == "urn://x-artefacts-rosreestr-gov-ru/virtual-services/egrn-statement/1.1.2";
        }

        #endregion

        #region Конвертор

        public override XmlProcessingResult Processing()
        {
            Smev3InfoTypeSave(Smev3InfoType.EgrnStatementV1_1_2);

            var response = Serializer.DeserializeFromXmlElement<responseType>(Element);

            EgrnStatementResponseSave(DocumentProcessing.ProcessingContext.СonnectionSettings,
                int.Parse(DocumentProcessing.ProcessingContext.Link), response);

            return XmlProcessingResult.Successful;
        }

        private void EgrnStatementResponseSave(ConnectionSettings connectionSettings, int linkInResp, responseType response)
        {
            // The requisites are gathered before the save connection is opened. A null result is
            // an expected outcome, not an error.
            var groupTopRequisites = GetGroupTopRequisites(connectionSettings, linkInResp);

            EgrnStatementResponseSave(connectionSettings, linkInResp, response, groupTopRequisites);
        }

        private void EgrnStatementResponseSave(ConnectionSettings connectionSettings, int linkInResp, responseType response, GroupTopRequisites groupTopRequisites)
        {
            using (var dbClient = new KsDbClient(connectionSettings))
            {
                var parameters = GetParameters(linkInResp, response, groupTopRequisites);

                dbClient.AddParameters(parameters);

                dbClient.ExecuteNonQuerySp("dbo.RR_EGRN_STATEMENT_RESP_SAVE");
            }
        }

        #endregion

        #region Вспомогательные методы

        private static Dictionary<string, object> GetParameters(int linkInResp, responseType response, GroupTopRequisites groupTopRequisites)
        {
            return new Dictionary<string, object>
            {
                {"LinkInResp", linkInResp},
                {"RequestNumber", response.RequestNumber},
                {"OrganRegistrRights", groupTopRequisites?.OrganRegistrRights},
                {"DateFormation", groupTopRequisites?.DateFormation},
                {"RegistrationNumber", groupTopRequisites?.RegistrationNumber}
            };
        }

        private GroupTopRequisites GetGroupTopRequisites(ConnectionSettings connectionSettings, int linkInResp)
        {
            try
            {
                // Because every exception is caught, an XmlException from a malformed attachment
                // also ends in null requisites rather than a failed save.
                return GetGroupTopRequisites(GetAttachmentXmlDocuments(connectionSettings, linkInResp));
            }
            catch (Exception exception)
            {
                // у данного формата может не быть такого элемента, если документ не прикреплён. из-за этого кидат исключение
                // поэтому, только обрабатываем исключение, выводя информацию в лог; само исключение не пробрасываем
                Logger.Error("Ошибка при получении регистрационного номера", exception);
                return null;
            }
        }

        private static GroupTopRequisites GetGroupTopRequisites(Dictionary<string, string> documents)
        {
            // Attachments are tried in dictionary order. The first one whose XML has exactly one
            // matching block decides the result; if that block's values are all empty, null is
            // returned without trying the remaining attachments.
            foreach (var document in documents)
            {
                var groupTopRequisitesElementList = GetXmlElement(document.Value).SelectNodes("//*/details_statement/group_top_requisites");

                if (groupTopRequisitesElementList != null && groupTopRequisitesElementList.Count == 1)
                {
                    if (groupTopRequisitesElementList[0] is XmlElement groupTopRequisitesElement)
                    {
                        return GetGroupTopRequisites(groupTopRequisitesElement);
                    }
                }
            }

            return null;
        }

        private static GroupTopRequisites GetGroupTopRequisites(XmlElement groupTopRequisitesElement)
        {
            var organRegistrRightsElement = XmlUtils.GetElementByTagName(groupTopRequisitesElement, "organ_registr_rights");
            var dateFormationElement = XmlUtils.GetElementByTagName(groupTopRequisitesElement, "date_formation");
            var registrationNumberElement = XmlUtils.GetElementByTagName(groupTopRequisitesElement, "registration_number");

            var organRegistrRights = organRegistrRightsElement.InnerText;
            // DateTime.TryParse uses the current culture, so the same text can parse differently
            // under other regional settings. A failed parse only leaves the date null.
            var isDateTime = DateTime.TryParse(dateFormationElement.InnerText, out var dateFormation);
            var registrationNumber = registrationNumberElement.InnerText;

            // For example, empty rights and number together with an unparseable date give null,
            // while a valid date on its own is enough to produce a result.
            if (string.IsNullOrWhiteSpace(organRegistrRights) &&
                string.IsNullOrWhiteSpace(registrationNumber) &&
                !isDateTime)
            {
                return null;
            }

            return new GroupTopRequisites
            {
                OrganRegistrRights = organRegistrRights,
                DateFormation = isDateTime ? dateFormation : (DateTime?)null,
                RegistrationNumber = registrationNumber
            };
        }

        /// <summary>
        /// Parses one attachment string into a fresh document. Malformed text throws XmlException,
        /// which the caller's catch turns into null requisites.
        /// </summary>
        private static XmlElement GetXmlElement(string xmlString)
        {
            var xmlDocument = new XmlDocument();

            xmlDocument.LoadXml(xmlString);

            return xmlDocument.DocumentElement;
        }

        #endregion
    }
}
