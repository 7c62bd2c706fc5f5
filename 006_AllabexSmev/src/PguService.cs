/*
 * Turns an incoming SMEV application message into a DataSet, registers it through an asynchronous
 * service adapter and writes the outcome back into the same XmlDocument as a changeOrderInfo block
 * in the IDECS namespace. PrepareData reads the envelope fields (CaseNumber, MessageId, OKTMO)
 * into one meta row, then copies the AppData declarant into the person, organization and agent
 * tables and the attached documents into the attachment table. Any failure during that parsing is
 * rethrown as RequestStructureException. ProcessCreateRequest passes the DataSet to the adapter
 * and marks Status ACCEPT with techCode 1, or INVALID with techCode 5. ProcessExceptionToXml
 * writes the same techCode 5 shape when an exception escapes. PrepareData also sets the inherited
 * MessageId, and ProcessDataElement is an empty hook that subclasses fill with service-specific
 * fields of the meta row.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Smev.DomainObjects.Adapters;
using Allabex.Smev.DomainObjects.Result;
using Allabex.Smev.Exceptions;
using Allabex.Smev.Utils.Utils;
using Allabex.Webservice.Lib;

namespace Allabex.Smev
{
    /// <summary>
    /// Класс реализует функционал обработки запросов ПГУ
    /// </summary>
    public class PguService : SmevServiceWithAttachment
    {
        /// <summary>
        /// Пространство имен для описания юридических и физических лиц
        /// </summary>
        protected const string IMPL_NAMESPACE = @"http://impl.allabex.example";

        /// <summary>
        /// Пространство имен для описания схем XML-документов
        /// </summary>
        protected const string IDECS_NAMESPACE = @"http://idecs.atc.ru/privateoffice/ws/changeorderinfo";

        /// <summary>
        /// Backing field for Adapter; it stays null until the getter is first read.
        /// </summary>
        private SmevAsyncServiceAdapter<ComeNumResult, DataStatusResult> m_adapter;

        /// <summary>
        /// Адаптер доступа к веб-сервисам заявлений
        /// </summary>
        protected virtual SmevAsyncServiceAdapter<ComeNumResult, DataStatusResult> Adapter
        {
            // Creates the adapter on first access and returns that same instance on every later
            // read; subclasses can override the property to supply a different adapter.
            get
            {
                if (m_adapter == null)
                {
                    m_adapter = new SmevAsyncServiceAdapter<ComeNumResult, DataStatusResult>();
                }

                return m_adapter;
            }
        }

        #region Работа с ошибками
        /// <summary>
        /// Добавляет в документ структуру Exception
        /// </summary>
        /// <param name="xmlDocument">XML-документ</param>
        /// <param name="exception">Исключение, кототорое нужно добавить</param>
        public override void ProcessExceptionToXml(XmlDocument xmlDocument, Exception exception)
        {
            // The base class writes its own exception structure first, and the rest of the method
            // then replaces the contents of AppData, so this call has to stay before the rewrite.
            base.ProcessExceptionToXml(xmlDocument, exception);

            //Переопределим AppData
            PrepareResultElement(xmlDocument);
            // When the envelope has no AppData, one is created under MessageData; when MessageData
            // is also missing, the method returns after the base handling and leaves Status
            // untouched.
            var appDataElement = xmlDocument.GetElementByTagName("AppData", SmevNameSpace);
            if (appDataElement == null)
            {
                //Если не найден элемент AppData, возьмем MessageData
                XmlElement messageDataElement = xmlDocument.GetElementByTagName("MessageData", SmevNameSpace);
                if (messageDataElement == null)
                {
                    return;
                }

                appDataElement = messageDataElement.AddChildElement("AppData", SmevNameSpace);
            }

            // XmlElement.RemoveAll drops every child and attribute, so anything already in AppData
            // is replaced by the error block built below.
            appDataElement.RemoveAll();
            // Builds the same changeOrderInfo shape as the failure branch of ProcessCreateRequest:
            // an empty OrderId, statusCode/techCode 5 and a comment holding the exception's
            // logic-error message.
            XmlElement changeOrderInfoElement = appDataElement.AddChildElement("", "changeOrderInfo", IDECS_NAMESPACE);
            changeOrderInfoElement.AddChildElement("", "OrderId", IDECS_NAMESPACE);
            XmlElement statusCodeElement = changeOrderInfoElement.AddChildElement("", "statusCode", IDECS_NAMESPACE);
            statusCodeElement.AddChildElement("", "techCode", IDECS_NAMESPACE, "5");
            changeOrderInfoElement.AddChildElement("", "comment", IDECS_NAMESPACE, String.Format("Ошибка: {0}", exception.GetMessageOfLogicError()));

            var resultElement = xmlDocument.GetElementByTagName("Status", SmevNameSpace);
            if (resultElement != null)
            {
                // Status is set to INVALID only when the element exists; unlike
                // ProcessCreateRequest, a missing Status is not treated as an error here.
                resultElement.InnerText = "INVALID";
            }
        }
        #endregion
        #region Работа со статусом
        /// <summary>
        /// Формирует параметры запроса статуса заявления
        /// </summary>
        /// <param name="xmlDocument">XML-документ с запросом</param>
        /// <returns>Массив параметров запроса статуса заявления</returns>
        public virtual object[] GetStatusRequestParams(XmlDocument xmlDocument)
        {
            // Starts empty, so a request without any TaskNum element fails the check below.
            string num = "";
            var dataBlock = GetDataBlock(xmlDocument);
            // Every element of the data block is scanned, and when TaskNum occurs more than once
            // the text of the last one is used.
            foreach (var e in dataBlock)
            {
                if (e.LocalName == "TaskNum")
                {
                    num = e.InnerText;
                }
            }

            if (num.IsNullOrEmpty())
            {
                throw new RequestStructureException("Не указан номер заявления");
            }

            // OKTMO is looked up across the document in the SMEV namespace, not inside the data
            // block.
            XmlElement oktmoElement = xmlDocument.GetElementByTagName("OKTMO", SmevNameSpace);
            if (oktmoElement == null)
            {
                throw new RequestStructureException("Не указан ОКТМО");
            }

            // Returns three parameters in a fixed order: the task number converted to int, the
            // service code and the OKTMO text. For example, TaskNum "42" becomes 42 as the first
            // element.
            return new object[] { ObjectUtils.To<int>(num), ServiceCode, oktmoElement.InnerText };
        }
        #endregion
        #region Разбор входного XML
        /// <summary>
        /// Переформировывает входной XML в DataSet
        /// </summary>
        /// <param name="xmlDocument">XML-документ, пришедший со СМЭВ</param>
        /// <param name="attrSchema">Схема для получаемого DataSet</param>
        /// <returns>Полученный DataSet</returns>
        protected DataSet PrepareData(XmlDocument xmlDocument, string attrSchema)
        {
            DataSet result = new DataSet();
            try
            {
                // The schema string defines every table used below, and the same string is later
                // passed to PrepareXsdSchema in ProcessCreateRequest.
                result.ReadXmlSchema(new StringReader(attrSchema));
                // Table 0 holds the single meta row that describes the application as a whole; the
                // person, organization, agent and attachment tables hold the details.
                DataRow metaRow = result.Tables[0].AddNewRow("", null);
                metaRow["COME_TYPE"] = ServiceCode;

                //Получаем данные из тегов MessageData
                var messageElement = xmlDocument.GetElementByTagName("Message", SmevNameSpace);
                // Only direct children of Message are searched, and the match uses the qualified
                // Name. The element must therefore be named exactly CaseNumber, without a prefix,
                // and lie in the SMEV namespace.
                var caseNumberElement = messageElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "CaseNumber" && e.NamespaceURI == SmevNameSpace).FirstOrDefault();
                if (caseNumberElement == null)
                    throw new RequestStructureException("Не удалось распознать тэг Message\\CaseNumber");

                metaRow["PORTAL_NUM"] = caseNumberElement.InnerText;
                XmlElement messageIdElement = xmlDocument.GetElementByTagName("MessageId", SmevNameSpace);
                // When the envelope carries no MessageId, a fresh GUID is generated. Either value
                // is stored in the inherited MessageId property as well as in the
                // PORTAL_MESSAGE_ID column.
                MessageId = messageIdElement != null ? messageIdElement.InnerText : Guid.NewGuid().ToString();
                metaRow["PORTAL_MESSAGE_ID"] = MessageId;

                metaRow["MO"] = xmlDocument.GetElementByTagName("OKTMO", SmevNameSpace).InnerText;

                //Получаем данные из тегов AppData
                var dataElement = xmlDocument.GetElementByTagName("AppData", SmevNameSpace);
                // The declarant must contain at least one Person or an Organization; both kinds
                // are read before the combined check that follows them.
                var declarantElement = dataElement.GetElementByTagName("Declarant", IMPL_NAMESPACE);
                if (declarantElement == null)
                    throw new RequestStructureException("Не удалось найти информацию о заявителе");

                XmlNodeList personsList = declarantElement.GetElementsByTagName("Person", IMPL_NAMESPACE);
                // Each Person element found anywhere under Declarant becomes its own row with a
                // 1-based NUM, so two persons give rows numbered 1 and 2. APP_TYPE becomes FL.
                if (personsList.Count > 0)
                {
                    metaRow["APP_TYPE"] = "FL";
                    int num = 1;
                    foreach (XmlElement e in personsList)
                    {
                        var row = result.Tables["person"].AddNewRow("", null);
                        ProcessPersonElement(e, row);
                        row["NUM"] = num;
                        num++;
                    }
                }

                XmlElement organizationElement = declarantElement.GetElementByTagName("Organization", IMPL_NAMESPACE);
                // Organization is read after the persons, so a declarant carrying both ends up
                // with APP_TYPE UL while the person rows are kept.
                if (organizationElement != null)
                {
                    metaRow["APP_TYPE"] = "UL";
                    var row = result.Tables["organization"].AddNewRow("", null);
                    ProcessOrganizationElement(organizationElement, row);
                }

                if (personsList.Count == 0 && organizationElement == null)
                    throw new RequestStructureException("Не удалось найти информацию о заявителе");

                XmlElement agentElement = dataElement.GetElementByTagName("Agent", IMPL_NAMESPACE);
                if (agentElement != null)
                {
                    // The agent row is created with current-time values for BIRTHDATE, DOC_DATE
                    // and VICARIOUS_DATE; values read from the agent element are then written over
                    // them.
                    var defValues = new Hashtable() { { "BIRTHDATE", DateTime.Now }, { "DOC_DATE", DateTime.Now }, { "VICARIOUS_DATE", DateTime.Now } };
                    var row = result.Tables["agent"].AddNewRow("", defValues);
                    ProcessAgentElement(agentElement, row);
                }

                // Data is required. Its contents reach the meta row through the overridable
                // ProcessDataElement, which does nothing in this class.
                XmlElement detailElement = dataElement.GetElementByTagName("Data", IMPL_NAMESPACE);
                if (detailElement == null)
                    throw new RequestStructureException("Не удалось найти содержимое заявления");

                ProcessDataElement(detailElement, metaRow);
                // Attachments are processed only when AppDocument exists. The file descriptions
                // passed along are null when there are no Docs/Doc entries.
                XmlElement appDocumentElement = xmlDocument.GetElementByTagName("AppDocument", SmevNameSpace);
                if (appDocumentElement != null)
                {
                    ProcessAppDocumentElement(appDocumentElement, result.Tables["attachment"], GetFileDescription(xmlDocument));
                }
            }

            catch (Exception exception)
            {
                // Every exception raised inside the block, including the
                // RequestStructureExceptions thrown above, is wrapped in a new
                // RequestStructureException, so callers see one exception type for any parsing
                // failure.
                throw new RequestStructureException(exception);
            }

            return result;
        }
       
        /// <summary>
        /// Maps each document name to its type from the Docs/Doc entries. It returns null when Docs
        /// is absent or holds no Doc, and skips entries whose Name or Type is missing or empty.
        /// NameValueCollection.Add appends, so two entries named a.pdf with types X and Y give one
        /// key a.pdf with the value "X,Y".
        /// </summary>
        private NameValueCollection GetFileDescription(XmlDocument xmlDocument)
        {
            NameValueCollection result = null;
            XmlElement filesElement = xmlDocument.GetElementByTagName("Docs", IMPL_NAMESPACE);
            if (filesElement != null)
            {
                XmlNodeList fileList = filesElement.GetElementsByTagName("Doc", IMPL_NAMESPACE);
                if (fileList.Count > 0)
                {
                    result = new NameValueCollection();
                    foreach (XmlElement file in fileList)
                    {
                        XmlElement fileNameElement = file.GetElementByTagName("Name", IMPL_NAMESPACE);
                        XmlElement fileTypeElement = file.GetElementByTagName("Type", IMPL_NAMESPACE);
                        if (fileNameElement == null || fileNameElement.InnerText.IsNullOrDBNullOrEmpty() || fileTypeElement == null || fileTypeElement.InnerText.IsNullOrDBNullOrEmpty())
                        {
                        }

                        else
                            result.Add(fileNameElement.InnerText, fileTypeElement.InnerText);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Обрабатывает информацию на вкладке 'Основные сведения' (реквизиты, заполняемые сотрудниками)
        /// </summary>
        /// <param name="dataElement">Элемент data</param>
        /// <param name="row">Строка, в которую нужно сохранить информацию</param>
        public virtual void ProcessDataElement(XmlElement dataElement, DataRow row)
        {
        }

        /// <summary>
        /// Reads the agent's personal data through ProcessPersonElement first, then the required
        /// Vicarious block. It then writes FIO, BirthDate and PDocument again into the same
        /// columns, overwriting the first values; BirthDate is written the second time only when
        /// present.
        /// </summary>
        private void ProcessAgentElement(XmlElement agentElement, DataRow row)
        {
            //Представитель также может быть физлицом
            ProcessPersonElement(agentElement, row);

            XmlElement vicariousElement = agentElement.GetElementByTagName("Vicarious", IMPL_NAMESPACE);
            if (vicariousElement == null)
                throw new RequestStructureException("Не удалось найти информацию о доверенности");

            ProcessVicariousElement(vicariousElement, row);

            XmlElement fioElement = agentElement.GetElementByTagName("FIO", IMPL_NAMESPACE);
            ProcessFioElement(fioElement, row);

            XmlElement bdElement = agentElement.GetElementByTagName("BirthDate", IMPL_NAMESPACE);
            if (bdElement != null)
                row["BirthDate"] = Convert.ToDateTime(bdElement.InnerText);

            XmlElement pDocElement = agentElement.GetElementByTagName("PDocument", IMPL_NAMESPACE);
            ProcessPDocumentElement(pDocElement, row);
        }

        /// <summary>
        /// Fills one person row: FIO, BirthDate, PDocument and Phone are read directly, while
        /// Address and Email are copied only when present.
        /// </summary>
        private void ProcessPersonElement(XmlElement personElement, DataRow row)
        {
            XmlElement fioElement = personElement.GetElementByTagName("FIO", IMPL_NAMESPACE);
            ProcessFioElement(fioElement, row);

            row["BirthDate"] = Convert.ToDateTime(personElement.GetElementByTagName("BirthDate", IMPL_NAMESPACE).InnerText);

            XmlElement adrElement = personElement.GetElementByTagName("Address", IMPL_NAMESPACE);
            if (adrElement != null) ProcessAddressElement(adrElement, row);

            XmlElement pDocElement = personElement.GetElementByTagName("PDocument", IMPL_NAMESPACE);
            ProcessPDocumentElement(pDocElement, row);


            row["Phone"] = personElement.GetElementByTagName("Phone", IMPL_NAMESPACE).InnerText;

            XmlElement emailElement = personElement.GetElementByTagName("Email", IMPL_NAMESPACE);
            if (emailElement != null)
                row["Email"] = emailElement.InnerText;
        }

        /// <summary>
        /// Name, Inn, BossFio, Address and Phone are each required and are checked in that order,
        /// so the exception message names the first one missing. Only Email is optional.
        /// </summary>
        private void ProcessOrganizationElement(XmlElement organizationElement, DataRow row)
        {
            XmlElement nameElement = organizationElement.GetElementByTagName("Name", IMPL_NAMESPACE);
            if (nameElement == null)
                throw new RequestStructureException("Не удалось найти информацию о юридическом лице: Наименование");

            row["Name"] = nameElement.InnerText;

            XmlElement innElement = organizationElement.GetElementByTagName("Inn", IMPL_NAMESPACE);
            if (innElement == null)
                throw new RequestStructureException("Не удалось найти информацию о юридическом лице: ИНН");

            row["Inn"] = innElement.InnerText;

            XmlElement bossFioElement = organizationElement.GetElementByTagName("BossFio", IMPL_NAMESPACE);
            if (bossFioElement == null)
                throw new RequestStructureException("Не удалось найти информацию о юридическом лице: ФИО руководителя");

            row["BossFio"] = bossFioElement.InnerText;

            XmlElement adrElement = organizationElement.GetElementByTagName("Address", IMPL_NAMESPACE);
            if (adrElement == null)
                throw new RequestStructureException("Не удалось найти информацию о юридическом лице: Адрес");

            ProcessAddressElement(adrElement, row);

            XmlElement phoneElement = organizationElement.GetElementByTagName("Phone", IMPL_NAMESPACE);
            if (phoneElement == null)
                throw new RequestStructureException("Не удалось найти информацию о юридическом лице: Телефон");

            row["Phone"] = phoneElement.InnerText;

            XmlElement emailElement = organizationElement.GetElementByTagName("Email", IMPL_NAMESPACE);
            if (emailElement != null)
            {
                row["Email"] = emailElement.InnerText;
            }
        }

        private void ProcessVicariousElement(XmlElement vicariousElement, DataRow row)
        {
            // DocDate and DocName are required, and their absence throws
            // RequestStructureException. Number is copied only when its element exists with
            // non-empty text.
            XmlElement docDateElement = vicariousElement.GetElementByTagName("DocDate", IMPL_NAMESPACE);

            if (docDateElement == null)
                throw new RequestStructureException("Не удалось найти дату документа, подтверждающего полномочия представителя заявителя");

            row["VICARIOUS_DATE"] = Convert.ToDateTime(docDateElement.InnerText);
            XmlElement docNumberElement = vicariousElement.GetElementByTagName("Number", IMPL_NAMESPACE);
            if (docNumberElement != null && !docNumberElement.InnerText.IsNullOrDBNullOrEmpty())
                row["VICARIOUS_NUMBER"] = docNumberElement.InnerText;
            XmlElement docNameElement = vicariousElement.GetElementByTagName("DocName", IMPL_NAMESPACE);
            if (docNameElement == null)
                throw new RequestStructureException("Не удалось найти вид документа, подтверждающего полномочия представителя заявителя");

            row["VICARIOUS_NAME"] = docNameElement.InnerText;
        }

        /// <summary>
        /// Читает информацию о ФИО из соответствующего тэга в строку
        /// </summary>
        /// <param name="fioElement">Элемент fio</param>
        /// <param name="row">Строка, в которую нужно сохранить информацию</param>
        protected void ProcessFioElement(XmlElement fioElement, DataRow row)
        {
            // Fm and Im are read directly. Ot is copied only when present; otherwise OT keeps
            // whatever value the row already had.
            row["FM"] = fioElement.GetElementByTagName("Fm", IMPL_NAMESPACE).InnerText;
            row["IM"] = fioElement.GetElementByTagName("Im", IMPL_NAMESPACE).InnerText;
            XmlElement element = fioElement.GetElementByTagName("Ot", IMPL_NAMESPACE);
            if (element != null)
            {
                row["OT"] = element.InnerText;
            }
        }

        /// <summary>
        /// Читает информацию об удостоверяющем документе из соотвествующего тэга в строку
        /// </summary>
        /// <param name="pDocumentElement">Элемент document</param>
        /// <param name="row">Строка, в которую нужно сохранить информацию</param>
        protected void ProcessPDocumentElement(XmlElement pDocumentElement, DataRow row)
        {
            // PDocType and DocWhom are copied when present, and Serie and DocDate only when
            // present with non-empty text. Number is read directly, and DocDate is converted
            // through ObjectUtils.To<DateTime> rather than Convert.ToDateTime.
            XmlElement element = pDocumentElement.GetElementByTagName("PDocType", IMPL_NAMESPACE);
            if (element != null)
            {
                row["PDOC_TYPE"] = element.InnerText;
            }

            element = pDocumentElement.GetElementByTagName("Serie", IMPL_NAMESPACE);
            if (element != null && !element.InnerText.IsNullOrDBNullOrEmpty())
            {
                row["SERIE"] = element.InnerText;
            }

            row["NUMBER"] = pDocumentElement.GetElementByTagName("Number", IMPL_NAMESPACE).InnerText;
            element = pDocumentElement.GetElementByTagName("DocDate", IMPL_NAMESPACE);
            if (element != null && !element.InnerText.IsNullOrDBNullOrEmpty())
            {
                row["DOC_DATE"] = ObjectUtils.To<DateTime>(element.InnerText);
            }

            element = pDocumentElement.GetElementByTagName("DocWhom", IMPL_NAMESPACE);
            if (element != null)
            {
                row["DOC_WHOM"] = element.InnerText;
            }
        }

        /// <summary>
        /// Читает информацию об адресе из соотвествующего тэга в строку
        /// </summary>
        /// <param name="adrElement">Элемент адреса address</param>
        /// <param name="row">Строка, в которую нужно сохранить информацию</param>
        protected void ProcessAddressElement(XmlElement adrElement, DataRow row)
        {
            // Region is read directly. Rayon, City, Town, Street, House, Corpus and Flat are each
            // copied only when their element exists; otherwise the column is left untouched.
            row["REGION"] = adrElement.GetElementByTagName("Region", IMPL_NAMESPACE).InnerText;
            XmlElement element = adrElement.GetElementByTagName("Rayon", IMPL_NAMESPACE);
            if (element != null)
            {
                row["RAYON"] = element.InnerText;
            }

            element = adrElement.GetElementByTagName("City", IMPL_NAMESPACE);
            if (element != null)
            {
                row["CITY"] = element.InnerText;
            }

            element = adrElement.GetElementByTagName("Town", IMPL_NAMESPACE);
            if (element != null)
            {
                row["TOWN"] = element.InnerText;
            }

            element = adrElement.GetElementByTagName("Street", IMPL_NAMESPACE);
            if (element != null)
            {
                row["STREET"] = element.InnerText;
            }

            element = adrElement.GetElementByTagName("House", IMPL_NAMESPACE);
            if (element != null)
            {
                row["HOUSE"] = element.InnerText;
            }

            element = adrElement.GetElementByTagName("Corpus", IMPL_NAMESPACE);
            if (element != null)
            {
                row["CORPUS"] = element.InnerText;
            }

            element = adrElement.GetElementByTagName("Flat", IMPL_NAMESPACE);
            if (element != null)
            {
                row["FLAT"] = element.InnerText;
            }
        }
        #endregion
        #region Обработка запроса на подачу заявления
        /// <summary>
        /// Обрабатывает запрос на подачу заявления
        /// </summary>
        /// <param name="xmlDocument">ХМL-документ</param>
        /// <param name="attrSchema">Схема данных</param>
        protected void ProcessCreateRequest(XmlDocument xmlDocument, string attrSchema)
        {
            Logger.Info("Обработка запроса подачи заявления");
            // PrepareData runs first, so a malformed request raises RequestStructureException
            // before the adapter is called or the response is changed. The DataSet and the schema
            // from PrepareXsdSchema become the command arguments for Adapter.PrepareCome.
            ComeNumResult result = DomainProxy<ComeNumResult>.ExecuteCommand(Adapter.PrepareCome, Connection.GetCommandArguments(PrepareData(xmlDocument, attrSchema), PrepareXsdSchema(attrSchema)));
            // The result element and changeOrderInfo are appended before Status is checked, so a
            // missing Status leaves a partly built response when the exception below is thrown.
            XmlElement appDataElement = PrepareResultElement(xmlDocument);
            XmlElement changeOrderInfoElement = appDataElement.AddChildElement("", "changeOrderInfo", IDECS_NAMESPACE);
            XmlElement statusElement = xmlDocument.GetElementByTagName("Status", SmevNameSpace);
            if (statusElement == null)
            {
                throw new RequestStructureException();
            }

            // A result without an exception counts as success: Status ACCEPT, OrderId/orgId
            // holding the registered number, and techCode 1. Otherwise the error is logged and an
            // empty OrderId, techCode 5 and an error comment are written, matching
            // ProcessExceptionToXml.
            if (result.Exception == null)
            {
                statusElement.InnerText = "ACCEPT";
                Logger.Info(String.Format("Заявление с номером {0} успешно зарегистрировано.", result.Num));
                XmlElement orderIdElement = changeOrderInfoElement.AddChildElement("", "OrderId", IDECS_NAMESPACE);
                orderIdElement.AddChildElement("", "orgId", IDECS_NAMESPACE, result.Num.ToString());
                XmlElement statusCodeElement = changeOrderInfoElement.AddChildElement("", "statusCode", IDECS_NAMESPACE);
                statusCodeElement.AddChildElement("", "techCode", IDECS_NAMESPACE, "1");
                changeOrderInfoElement.AddChildElement("", "comment", IDECS_NAMESPACE, "Заявление успешно зарегистрировано");
            }
            else
            {
                Logger.Error("Ошибка при обработке запроса исполнения", result.Exception);
                changeOrderInfoElement.AddChildElement("", "OrderId", IDECS_NAMESPACE);
                XmlElement statusCodeElement = changeOrderInfoElement.AddChildElement("", "statusCode", IDECS_NAMESPACE);
                statusCodeElement.AddChildElement("", "techCode", IDECS_NAMESPACE, "5");
                changeOrderInfoElement.AddChildElement("", "comment", IDECS_NAMESPACE, String.Format("Ошибка : {0}", result.Exception.GetMessageOfLogicError()));
                statusElement.InnerText = "INVALID";
            }
        }
        #endregion
        #region Вспомогательные методы
        /// <summary>
        /// Appends an AppDocument under MessageData holding a RequestCode of "resp_" followed by a
        /// new GUID and the given payload as BinaryData text. Throws RequestStructureException when
        /// MessageData is absent.
        /// </summary>
        private void PrepareAppDocument(XmlDocument xmlDocument, string binaryData)
        {
            XmlElement messageDataElement = xmlDocument.GetElementByTagName("MessageData", SmevNameSpace);
            if (messageDataElement == null)
            {
                throw new RequestStructureException();
            }

            XmlElement appDocumentElement = messageDataElement.AddChildElement(PrefixSmevNameSpace, "AppDocument", SmevNameSpace);
            appDocumentElement.AddChildElement(PrefixSmevNameSpace, "RequestCode", SmevNameSpace, string.Format("resp_{0}", Guid.NewGuid()));
            appDocumentElement.AddChildElement(PrefixSmevNameSpace, "BinaryData", SmevNameSpace, binaryData);
        }

        /// <summary>
        /// Формирует элемент xml-ответа
        /// </summary>
        /// <param name="bodyElement">Родительский элемент, в который вставится ответ</param>
        /// <param name="requestElement">Элемент, содержащий запрос</param>
        /// <returns>Возвращает элемент с ответом</returns>
        public override XmlElement GetResponseElement(XmlElement bodyElement, XmlElement requestElement)
        {
            // The response name is the request's local name with its last seven characters
            // replaced by Response, keeping the prefix and namespace; GetStatusRequest becomes
            // GetStatusResponse. A local name shorter than seven characters makes Substring throw
            // ArgumentOutOfRangeException.
            return bodyElement.AddChildElement(
                       requestElement.Prefix,
                       requestElement.LocalName.Substring(0, requestElement.LocalName.Length - 7) + "Response",
                       requestElement.NamespaceURI);
        }
        #endregion
    }
}
