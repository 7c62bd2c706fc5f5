/*
 * Builds and parses the XML messages of a two-step file exchange. FormInformFile fills an embedded
 * XML template from two database rows: the right holder and the declarant. FormRequestFileAsync
 * wraps a file pack, read from disk and Base64-encoded, in a SOAP envelope, and
 * ParseRequestResponse takes the request number from the reply. FormStatusRequest then asks about
 * that number, and ParseStatusResponse extracts the status code, the message and any returned
 * binary payload. Envelopes come from SmevRequestHelper.PrepareSmev2Message; each builder then
 * appends namespace-qualified elements to the body and detaches the first Security element. No
 * state is kept between calls beyond constant namespace URIs and strings; everything else travels
 * in the documents and strings passed in and out.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Allabex.Core.Utils;
using Allabex.SMU.DomainObjects.Utils;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;
using Allabex.Utilities;

namespace Allabex.WebNext.SMU.Models
{
    /// <summary>
    /// Модель ведения СМЭВ ЕГРП.
    /// </summary>
    public static class EgrpModel
    {
        /// <summary>
        /// Пространство имен для ревизии.
        /// </summary>
        private const string REVISION_NAMESPACE = "http://smev.gosuslugi.ru/rev111111";

        /// <summary>
        /// Пространство имен для типов.
        /// </summary>
        private const string TYPES_NAMESPACE = "http://portal.fccland.ru/types/";

        /// <summary>
        /// Пространство имен безопасности.
        /// </summary>
        private const string SECURITY_NAMESPACE = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        /// <summary>
        /// Пространство имен SOAP.
        /// </summary>
        private const string SOAP_NAMESPACE = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// Текст ошибки об отсутствии сертификата.
        /// </summary>
        private const string NOT_FOUND_CERTIFICATE = "Certificat not found";

        /// <summary>
        /// Задать значение элемента XML.
        /// </summary>
        /// <param name="element">Элемент документа XML.</param>
        /// <param name="path">Путь к дочернему элементу.</param>
        /// <param name="value">Значение.</param>
        /// <param name="removeEmpty">Флажок удаления пустого узла.</param>
        private static void setXmlNodeValue(XmlElement element, string path, string value, bool removeEmpty = false)
        {
            // The path is evaluated with no namespace manager, so its unprefixed steps match only
            // elements in no namespace. A path that starts with "//" searches the whole owner
            // document, not just the subtree of element, which then only supplies the context
            // node. A path that finds nothing makes the call a silent no-op.
            var node = element.SelectSingleNode(path);

            if (node != null)
            {
                // With removeEmpty set, a template node whose value Utils.IsDBNullOrEmpty judges
                // empty is removed instead of left blank. Without the flag the node always stays,
                // possibly with empty text.
                if (removeEmpty && Utils.IsDBNullOrEmpty(value))
                {
                    // ParentNode is null only for a detached node, and the null-conditional call
                    // then skips the removal.
                    node.ParentNode?.RemoveChild(node);
                }
                else
                {
                    // Setting InnerText replaces all existing children with a single text node; on
                    // an attribute node it sets the attribute value.
                    node.InnerText = value;
                }
            }
        }

        /// <summary>
        /// Добавить дочерний элемент XML.
        /// </summary>
        /// <param name="xmlDocument">XML документ, являющийся владельцем элемента.</param>
        /// <param name="path">Путь к родительскому узлу.</param>
        /// <param name="namespaceManager">Менеджер пространства имен.</param>
        /// <param name="name">Имя элемента.</param>
        /// <param name="namespaceURI">URI пространства имен.</param>
        /// <param name="value">Значение элемента.</param>
        private static void appendXmlElement(
            XmlDocument xmlDocument,
            string path,
            XmlNamespaceManager namespaceManager,
            string name,
            string namespaceURI,
            string value = null)
        {
            // The parent is found with the caller's namespace manager, whose prefix must be mapped
            // for the path to resolve; only the first match receives the new child.
            var parentNode = xmlDocument.SelectSingleNode(path, namespaceManager);

            if (parentNode == null)
            {
                // A missing parent is not an error: nothing is appended, and any later call that
                // expects the new element as its parent finds nothing either.
                return;
            }

            // The element is created without a prefix, so namespaceURI becomes its own namespace
            // and is written as a default namespace declaration where it differs from the
            // parent's.
            var newElement = xmlDocument.CreateElement(name, namespaceURI);

            parentNode.AppendChild(newElement);

            // A null value leaves the element empty so later calls can append children to it.
            if (value != null)
            {
                newElement.InnerText = value;
            }
        }

        /// <summary>
        /// Сформировать параметры запроса статуса.
        /// </summary>
        /// <param name="senderCode">Код отправителя.</param>
        /// <param name="senderName">Наименование отправителя.</param>
        /// <returns>Параметры запроса статуса.</returns>
        private static NameValueCollection createStatusParameters(string senderCode, string senderName) =>
            new NameValueCollection
            {
                { "Request.Name", "getStatusRequest" },
                { "Request.NameSpace", "http://portal.fccland.ru/rt/" },
                { "Smev.TypeCode", "GSRV" },
                { "Smev.ExchangeType", "2" },
                { "Smev.SenderCode", senderCode },
                { "Smev.SenderName", senderName },
                { "Smev.RecipientCode", "RRTR01001" },
                { "Smev.RecipientName", "Rosreestr" },
                { "Smev.OriginatorCode", senderCode },
                { "Smev.OriginatorName", senderName },
                { "Smev.ServiceCode", "10000013628" },
                { "Smev.ServiceVersion", "111" },
                { "Smev.OriginRequestIdRef", Guid.Empty.ToString() },
                { "Smev.CaseNumber", "1/1" }
            };

        /// <summary>
        /// Сформировать запрос статуса.
        /// </summary>
        /// <param name="senderCode">Код отправителя.</param>
        /// <param name="senderName">Наименование отправителя.</param>
        /// <param name="requestNumber">Номер запроса сведений.</param>
        /// <returns>Запрос статуса.</returns>
        public static XmlDocument FormStatusRequest(string senderCode, string senderName, string requestNumber)
        {
            // This collection differs from the one in createRequestParameters in its request name
            // and the extra OriginRequestIdRef entry.
            var smevParameters = createStatusParameters(senderCode, senderName);

            // The helper is given an empty string, the revision label and the parameter
            // collection; GetXml turns the prepared message into the XmlDocument that the rest of
            // the method edits in place.
            var xmlDocument = SmevRequestHelper.PrepareSmev2Message(
                string.Empty,
                null,
                null,
                "rev111111",
                null,
                smevParameters).GetXml();

            // Each manager shares the document's NameTable. A prefix only has to be mapped here to
            // be used in a path; the document itself may use any prefix or none.
            var revisionNamespace = new XmlNamespaceManager(xmlDocument.NameTable);
            revisionNamespace.AddNamespace("rev", REVISION_NAMESPACE);

            var dataNamespace = new XmlNamespaceManager(xmlDocument.NameTable);
            dataNamespace.AddNamespace("type", TYPES_NAMESPACE);

            // Both elements are appended directly under MessageData, in this order, so an empty
            // AppData comes before requestNumber.
            appendXmlElement(xmlDocument, "//rev:MessageData", revisionNamespace, "AppData", REVISION_NAMESPACE);
            // A null request number becomes empty text, so the requestNumber element is always
            // present when MessageData exists.
            appendXmlElement(xmlDocument, "//rev:MessageData", revisionNamespace, "requestNumber", TYPES_NAMESPACE, requestNumber ?? string.Empty);

            var securityNamespace = new XmlNamespaceManager(xmlDocument.NameTable);
            securityNamespace.AddNamespace("s", SECURITY_NAMESPACE);

            // Only the first Security element anywhere in the document is looked up and detached.
            var securityNode = xmlDocument.SelectSingleNode("//s:Security", securityNamespace);

            if (securityNode != null)
            {
                var securityParent = securityNode.ParentNode;

                if (securityParent != null)
                {
                    securityParent.RemoveChild(securityNode);
                }
            }

            return xmlDocument;
        }

        /// <summary>
        /// Получить результат разбора статуса ЕГРН.
        /// </summary>
        public class _StatusResponse
        {
            /// <summary>
            /// Fields start as empty strings, so a caller never reads null from an unfilled field.
            /// Error is filled only for a SOAP fault, and the other fields only when there is no
            /// fault.
            /// </summary>
            public string Error = "";
            public string StatusCode = "";
            public string StatusDescription = "";
            public string BinaryData = "";
            public string Request = "";
        }

        /// <summary>
        /// Разобрать ответ об изменении статуса.
        /// </summary>
        /// <param name="response">Строка XML, содержащая ответ.</param>
        /// <returns>Разбор статуса.</returns>
        public static _StatusResponse ParseStatusResponse(string response)
        {
            // A reply equal to NOT_FOUND_CERTIFICATE is plain text, not XML. It is caught by exact
            // comparison before parsing and turned into an exception asking for the system
            // certificate.
            if (response == NOT_FOUND_CERTIFICATE)
            {
                throw new Exception("Ожидается сертификат информационной системы.");
            }
            
            var xmlDocument = new XmlDocument();

            try
            {
                // Malformed XML is shown and logged through ErrorHelper, and the caller then
                // receives a generic exception instead of the XmlException.
                xmlDocument.LoadXml(response);
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowAndLogError("Ошибка при чтении статуса ЕГРП.", ex);
                throw new Exception("Проблема на стороне сервера.");
            }
            
            var revisionNamespace = new XmlNamespaceManager(xmlDocument.NameTable);
            revisionNamespace.AddNamespace("ab", REVISION_NAMESPACE);

            var typesNamespace = new XmlNamespaceManager(xmlDocument.NameTable);
            typesNamespace.AddNamespace("at", TYPES_NAMESPACE);

            var fault = new XmlNamespaceManager(xmlDocument.NameTable);
            fault.AddNamespace("soap", SOAP_NAMESPACE);

            // The faultstring step has no prefix, so it matches only a faultstring in no namespace
            // somewhere below a Fault element in the SOAP envelope namespace.
            var faultNode = xmlDocument.SelectSingleNode("//soap:Fault//faultstring", fault);

            if (faultNode != null)
            {
                // A fault ends parsing: no status or binary data is read. The fault text is passed
                // through ToHtml and wrapped in a message pointing to technical support.
                return new _StatusResponse {Error = "Ошибка: " + faultNode.InnerText.ToHtml() + ". Обратитесь в техническую поддержку СМЭВ."};
            }

            // Both nodes are searched for anywhere in the document in the types namespace; a
            // missing node leaves its field empty instead of failing.
            var statusNode = xmlDocument.SelectSingleNode("//at:status", typesNamespace);
            var statusMessageNode = xmlDocument.SelectSingleNode("//at:statusMessage", typesNamespace);

            var result = new _StatusResponse
            {
                StatusCode = statusNode?.InnerText ?? string.Empty,
                StatusDescription = statusMessageNode?.InnerText ?? string.Empty
            };

            // Without BinaryData in the revision namespace, the result holds only the status
            // fields.
            var binaryDataNode = xmlDocument.SelectSingleNode("//ab:BinaryData", revisionNamespace);

            if (binaryDataNode == null)
            {
                return result;
            }

            result.BinaryData = binaryDataNode.InnerText;

            // RequestCode is read only after BinaryData is found. For example, a reply with
            // status, statusMessage and RequestCode but no BinaryData yields Request as "".
            var requestCodeNode = xmlDocument.SelectSingleNode("//ab:RequestCode", revisionNamespace);

            if (requestCodeNode != null)
            {
                result.Request = requestCodeNode.InnerText;
            }

            return result;
        }

        /// <summary>
        /// Заполнить XML документ по правообладателю.
        /// </summary>
        /// <param name="element">Элемент, который будет заполнен.</param>
        /// <param name="data">Запись БД данных правообладателя.</param>
        private static void fillXmlElementByOwner(XmlElement element, DataRow data)
        {
            // owner_key selects the branch and must agree with the template that FormInformFile
            // chose from the same column. Values other than 1 to 4 fill nothing, and the template
            // keeps its original text.
            var ownerType = data["owner_key"].To<int>();

            switch (ownerType)
            {
                // Each branch writes only under its own Owner child (PersonO, OrganizationO,
                // ForeignOrganizationO or GovernanceO), so the chosen template must contain those
                // nodes or the writes are skipped.
                case 1: // Физлицо
                    // A NULL column becomes empty text because DBNull.ToString() returns an empty
                    // string; required nodes then stay with no text.
                    var surname = data["fm"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/PersonO/FIO/Surname", surname);

                    var name = data["im"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/PersonO/FIO/First", name);

                    var patronymic = data["ot"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/PersonO/FIO/Patronymic", patronymic, true);

                    // dob and doc_issue_date are cast directly, so this branch requires both
                    // columns to hold dates; DBNull makes the cast throw InvalidCastException.
                    // Dates are written as yyyy-MM-dd with the invariant culture, for example
                    // 1980-03-07.
                    var dob = (DateTime)data["dob"];
                    var dobValue = dob.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/PersonO/DateBirth", dobValue);

                    var docKind = data["doc_kind"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/PersonO/Document/Code_Document", docKind);

                    var docName = data["doc_name"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/PersonO/Document/Name", docName);

                    var docSeries = data["doc_s"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/PersonO/Document/Series", docSeries, true);

                    var docNumber = data["doc_n"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/PersonO/Document/Number", docNumber);

                    var docIssueDate = (DateTime)data["doc_issue_date"];
                    var docIssueDateValue = docIssueDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/PersonO/Document/Date", docIssueDateValue);

                    var docIssue = data["doc_issue"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/PersonO/Document/IssueOrgan", docIssue, true);

                    var snils = data["snils"].ToString() ?? string.Empty;

                    // A value that already matches the NNN-NNN-NNN NN pattern is written
                    // unchanged.
                    if (!Regex.IsMatch(snils, "[0-9]{3}-[0-9]{3}-[0-9]{3} [0-9]{2}"))
                    {
                        // Otherwise spaces and hyphens are stripped. If at least nine characters
                        // remain, separators are inserted from right to left so that earlier
                        // indexes stay valid: "12345678901" becomes "123456789 01", then
                        // "123456-789 01", then "123-456-789 01".
                        snils = snils.Replace(" ", "").Replace("-", "");

                        // A value shorter than nine characters is written stripped but
                        // unformatted; an empty value lets the optional SNILS node be removed.
                        if (snils.Length >= 9)
                        {
                            snils = snils.Insert(9, " ").Insert(6, "-").Insert(3, "-");
                        }
                    }

                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/PersonO/SNILS", snils, true);
                    break;
                case 2: // Юрлицо
                    // Name, INN and OGRN are required nodes here, so NULL columns leave them
                    // present with empty text.
                    var ulName = data["ul_name"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/OrganizationO/Name", ulName);

                    var inn = data["inn"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/OrganizationO/INN", inn);

                    var ogrn = data["ogrn"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/OrganizationO/Code_OGRN", ogrn);

                    // A NULL registration date gives an empty string, so the node marked for
                    // removal when empty is dropped.
                    var regDateValue = data["reg_date"] is DateTime regDate ? regDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/OrganizationO/RegDate", regDateValue, true);
                    break;
                case 3: // Иностранное юрлицо
                    var fUlName = data["f_ul_name"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/ForeignOrganizationO/Name", fUlName);

                    var fUlCountry = data["f_ul_country"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/ForeignOrganizationO/Country", fUlCountry);

                    var fUlRegNum = data["f_ul_reg_num"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/ForeignOrganizationO/RegNumber", fUlRegNum, true);

                    // As with the domestic registration date, a value that is not a DateTime gives
                    // an empty string, and the optional node is dropped.
                    var fUlRegDateValue = data["f_ul_reg_date"] is DateTime fUlRegDate ? fUlRegDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/ForeignOrganizationO/RegDate", fUlRegDateValue, true);
                    break;
                case 4: // Государство
                    // The governance branch has no optional nodes; both values are written even
                    // when empty.
                    var govName = data["gov_name"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/GovernanceO/Name", govName);

                    var govCode = data["gov_code"].ToString() ?? string.Empty;
                    setXmlNodeValue(element, "//RequestGRP/Request/RequiredData/RequiredDataSubject/ExtractSubjectRegion/Owner/GovernanceO/Governance_Code", govCode);
                    break;
            }
        }

        /// <summary>
        /// Заполнить XML документ по заявителю.
        /// </summary>
        /// <param name="element">Элемент, который будет заполнен.</param>
        /// <param name="data">Запись БД данных правообладателя.</param>
        private static void fillXmlElementByDeclarant(XmlElement element, DataRow data)
        {
            // Declarant data always goes under Declarant/Governance, whatever the owner type, so
            // every template needs that subtree for these writes to take effect.
            var govName = data["sbj_name"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Name", govName);

            var govEmail = data["sbj_email"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/E-mail", govEmail, true);

            var govPhoneNumber = data["sbj_phone"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Phone", govPhoneNumber, true);

            var surname = data["ag_fm"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Agent/FIO/Surname", surname);

            var name = data["ag_im"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Agent/FIO/First", name);

            var patronymic = data["ag_ot"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Agent/FIO/Patronymic", patronymic, true);

            var docKind = data["ag_doc_kind"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Agent/Document/Code_Document", docKind);

            var docSeries = data["ag_doc_s"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Agent/Document/Series", docSeries, true);

            var docNumber = data["ag_doc_n"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Agent/Document/Number", docNumber);

            // ag_doc_issue_date must hold a date; the direct cast throws on DBNull and aborts
            // FormInformFile before the applied document fields are set.
            var docIssueDate = (DateTime)data["ag_doc_issue_date"];
            var docIssueDateValue = docIssueDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Agent/Document/Date", docIssueDateValue);

            var docIssue = data["ag_doc_issue"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Agent/Document/IssueOrgan", docIssue, true);

            var agPhone = data["ag_phone"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Agent/Phone", agPhone, true);

            // Unlike the owner's SNILS, the agent's value is written exactly as stored, without
            // reformatting.
            var snils = data["ag_snils"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Agent/SNILS", snils, true);

            var type = data["ag_type"].ToString() ?? string.Empty;
            setXmlNodeValue(element, "//RequestGRP/Request/Declarant/Governance/Agent/agent_kind", type);
        }

        /// <summary>
        /// Сформировать XML запрос информации из файла.
        /// </summary>
        /// <param name="fileGuid">GUID файла.</param>
        /// <param name="rightHolder">Владелец.</param>
        /// <param name="declarant">Заявитель</param>
        /// <returns>XML запрос информации</returns>
        public static XmlDocument FormInformFile(Guid fileGuid, DataRow rightHolder, DataRow declarant)
        {
            // The owner type picks one of four embedded templates, and fillXmlElementByOwner later
            // uses the same column to pick the matching branch. Any other key gives an empty
            // resource name.
            var resourceName = rightHolder["owner_key"].To<int>() switch
            {
                1 => @"Resources\Rosreestr\RequestGRP.xml",
                2 => @"Resources\Rosreestr\RequestGRP_UL.xml",
                3 => @"Resources\Rosreestr\RequestGRP_FOrg.xml",
                4 => @"Resources\Rosreestr\RequestGRP_Gov.xml",
                _ => "",
            };

            var xmlDocument = new XmlDocument();
            // The template is read from the calling assembly's resources as UTF-8; LoadXml throws
            // if the text is not well-formed XML.
            xmlDocument.LoadXml(ResourceUtils.LoadStringFromCallingAssembly(resourceName, Encoding.UTF8));

            var element = xmlDocument.DocumentElement;

            // A document with no root element is returned without any filling.
            if (element == null)
            {
                return xmlDocument;
            }

            // The GUID attribute of eDocument receives the file GUID, and the same string is
            // written below as the applied document number, so the two always match.
            var guidNode = element.SelectSingleNode("//RequestGRP/eDocument/@GUID");

            if (guidNode != null)
            {
                guidNode.InnerText = fileGuid.ToString();
            }

            // Owner and declarant write separate subtrees, so their order does not change the
            // result; both rely on the absolute paths in setXmlNodeValue.
            fillXmlElementByOwner(element, rightHolder);
            fillXmlElementByDeclarant(element, declarant);

            setXmlNodeValue(element, "//RequestGRP/Request/Applied_Documents/Applied_Document/Number", fileGuid.ToString());

            // DateTime.Now gives the local date of the machine running the code, formatted with
            // the invariant culture as yyyy-MM-dd.
            var date = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            setXmlNodeValue(element, "//RequestGRP/Request/Applied_Documents/Applied_Document/Date", date);

            return xmlDocument;
        }

        /// <summary>
        /// Сформировать параметры создания запроса.
        /// </summary>
        /// <param name="senderCode">Код отправителя.</param>
        /// <param name="senderName">Наименование отправителя.</param>
        /// <returns></returns>
        private static NameValueCollection createRequestParameters(string senderCode, string senderName) =>
            new()
            {
                { "Request.Name", "createRequestRequest" },
                { "Request.NameSpace", "http://portal.fccland.ru/rt/" },
                { "Smev.TypeCode", "GSRV" },
                { "Smev.ExchangeType", "2" },
                { "Smev.SenderCode", senderCode },
                { "Smev.SenderName", senderName },
                { "Smev.RecipientCode", "RRTR01001" },
                { "Smev.RecipientName", "Rosreestr" },
                { "Smev.OriginatorCode", senderCode },
                { "Smev.OriginatorName", senderName },
                { "Smev.ServiceCode", "10000013628" },
                { "Smev.ServiceVersion", "111" },
                { "Smev.CaseNumber", "1/1" }
            };

        /// <summary>
        /// Сформировать запрос на запуск обработки файла.
        /// </summary>
        /// <param name="senderCode">Код отправителя.</param>
        /// <param name="senderName">Наименование отправителя.</param>
        /// <param name="packPath">Путь к пакету файлов.</param>
        /// <param name="data">Запись БД данных правообладателя.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        /// <returns>Запрос на запуск обработки файла.</returns>
        public static async Task<XmlDocument> FormRequestFileAsync(
            string senderCode,
            string senderName,
            string packPath,
            DataRow data,
            CancellationToken cancellationToken = default)
        {
            var smevParameters = createRequestParameters(senderCode, senderName);

            // The pack's file name without directory or extension is passed to the helper; for
            // example, packs/req_42.zip gives "req_42".
            var message = SmevRequestHelper.PrepareSmev2Message(
                string.Empty,
                Path.GetFileNameWithoutExtension(packPath),
                null,
                "rev111111",
                null,
                smevParameters);

            var xmlDocument = message.GetXml();

            // The two managers map the revision and types namespaces; each path below must use the
            // manager that defines its prefix.
            var revisionNamespace = new XmlNamespaceManager(xmlDocument.NameTable);
            revisionNamespace.AddNamespace("ab", REVISION_NAMESPACE);

            var dataNamespace = new XmlNamespaceManager(xmlDocument.NameTable);
            dataNamespace.AddNamespace("at", TYPES_NAMESPACE);

            // The order of these calls matters. Each path must find an element appended by an
            // earlier call, so AppData comes before createRequestBean, and createRequestBean
            // before okato, oktmo and requestType. A missing parent silently drops all of its
            // descendants.
            appendXmlElement(xmlDocument, "//ab:MessageData", revisionNamespace, "AppData", REVISION_NAMESPACE);

            appendXmlElement(xmlDocument, "//ab:AppData", revisionNamespace, "createRequestBean", TYPES_NAMESPACE);
            // okato and oktmo come from the sbj_okato and sbj_oktmo columns of the row; NULL gives
            // empty text, but the elements are still appended.
            appendXmlElement(xmlDocument, "//at:createRequestBean", dataNamespace, "okato", TYPES_NAMESPACE, data["sbj_okato"].ToString() ?? string.Empty);
            appendXmlElement(xmlDocument, "//at:createRequestBean", dataNamespace, "oktmo", TYPES_NAMESPACE, data["sbj_oktmo"].ToString() ?? string.Empty);
            appendXmlElement(xmlDocument, "//at:createRequestBean", dataNamespace, "requestType", TYPES_NAMESPACE, "558102100000");

            appendXmlElement(xmlDocument, "//ab:MessageData", revisionNamespace, "AppDocument", REVISION_NAMESPACE);
            // RequestCode is appended empty. ParseStatusResponse later reads an element of the
            // same name from the reply.
            appendXmlElement(xmlDocument, "//ab:AppDocument", revisionNamespace, "RequestCode", REVISION_NAMESPACE);

            // The whole pack is read into memory and Base64-encoded, which grows it by a third: a
            // 3,000,000-byte file becomes a 4,000,000-character text node. The cancellation token
            // affects only this read.
            var binaryData = await File.ReadAllBytesAsync(packPath, cancellationToken);
            appendXmlElement(xmlDocument, "//ab:AppDocument", revisionNamespace, "BinaryData", REVISION_NAMESPACE, Convert.ToBase64String(binaryData));

            var securityNamespace = new XmlNamespaceManager(xmlDocument.NameTable);
            securityNamespace.AddNamespace("s", SECURITY_NAMESPACE);

            // As in FormStatusRequest, only the first Security element is detached.
            var securityNode = xmlDocument.SelectSingleNode("//s:Security", securityNamespace);

            if (securityNode != null)
            {
                securityNode.ParentNode?.RemoveChild(securityNode);
            }

            return xmlDocument;
        }

        /// <summary>
        /// Результата разбора ответа на запрос ЕГРН.
        /// </summary>
        public class _RequestResponse
        {
            /// <summary>
            /// Error is filled only when the reply has no requestNumber; otherwise RequestNumber
            /// and RequestId are set and Error stays "".
            /// </summary>
            public string Error = "";
            public string RequestNumber = "";
            public string RequestId = "";
        }

        /// <summary>
        /// Разобрать ответ о создании запроса.
        /// </summary>
        /// <param name="response">Строка XML, содержащая ответ.</param>
        /// <returns>Разбор ответа.</returns>
        public static _RequestResponse ParseRequestResponse(string response)
        {
            // The same plain-text certificate reply as in ParseStatusResponse is rejected before
            // any XML parsing.
            if (response == NOT_FOUND_CERTIFICATE)
            {
                throw new Exception("Ожидается сертификат информационной системы.");
            }

            var xmlDocument = new XmlDocument();

            try
            {
                // Malformed XML is shown and logged, and the caller then receives a generic
                // exception instead of the XmlException.
                xmlDocument.LoadXml(response);
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowAndLogError("Ошибка при чтении сведений ЕГРП.", ex);
                throw new Exception("Проблема на стороне сервера.");
            }

            // One manager maps both prefixes, so the same instance resolves paths in the types
            // namespace and in the revision namespace.
            var typesNamespace = new XmlNamespaceManager(xmlDocument.NameTable);
            typesNamespace.AddNamespace("at", TYPES_NAMESPACE);
            typesNamespace.AddNamespace("smev", REVISION_NAMESPACE);

            // faultstring is searched without a namespace anywhere in the document, and its text
            // is used only when requestNumber is missing.
            var faultNode = xmlDocument.SelectSingleNode("//faultstring");
            var requestNode = xmlDocument.SelectSingleNode("//at:requestNumber", typesNamespace);

            // A missing requestNumber counts as failure even if the reply has no fault; the fault
            // text, if any, goes through ToHtml into Error.
            if (requestNode == null)
            {
                return new _RequestResponse { Error = (faultNode?.InnerText).ToHtml() };
            }

            // OriginRequestIdRef is looked up in the revision namespace; when it is absent,
            // RequestId is empty while RequestNumber is still returned.
            var originRequestIdRef = xmlDocument.SelectSingleNode("//smev:OriginRequestIdRef", typesNamespace);

            return new _RequestResponse
            {
                RequestNumber = requestNode.InnerText,
                RequestId = originRequestIdRef?.InnerText ?? string.Empty
            };
        }
    }
}
