using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Allabex.Core.Data;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.XML.Data.XML.Smev3.ALLABEX.StoveHeating;
using Allabex.SMU.XML.Serialization;
using Allabex.SMU.XML.XML;
using StoveHeating_v1_0_0 = Allabex.SMU.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_0.StoveHeating_v1_0_0;
using StoveHeating_v1_0_1 = Allabex.SMU.XML.Data.XML.Smev3.ALLABEX.StoveHeating.v1_0_1.StoveHeating_v1_0_1;
using StoveHeatingVersion = Allabex.SMU.XML.Data.XML.Smev3.ALLABEX.StoveHeating.StoveHeatingVersion;
using Smev3InfoType = Allabex.SMU.DomainObjects.Smev3.Smev3InfoType;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.ALLABEX.StoveHeating
{
    /// <summary>
    /// Реализует загрузку и обработку данных формы "ОНЛАЙН-ЗАЯВЛЕНИЕ на подключение печного отопления".
    /// </summary>
    public class StoveHeating_XmlFormat : Smev3XmlFormat
    {
        /// <summary>
        /// Таблица для сохранения базовых данных запроса.
        /// </summary>
        private const string HEAD_TABLE = "stoveheating_head";

        public StoveHeating_XmlFormat(
            XmlDocumentProcessing documentProcessing,
            IParentXmlFormat parentFormat,
            XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Determines the version from the element namespace, tags the message with its info type
        /// and then handles it. A response is only tagged. A known test request gets a canned reply
        /// and is not saved. Any other request is saved, processed and answered.
        /// </summary>
        public override XmlProcessingResult Processing()
        {
            // Is set only when the namespace check succeeds, and it selects every version-specific
            // type and resource below.
            StoveHeatingVersion version;
            // An element outside the known stove-heating namespaces fails here, before anything is
            // recorded for it.
            if (!StoveHeatingHelper.IsStoveHeatingNS(Element, out version))
            {
                return XmlProcessingResult.Fail;
            }

            // The info type is saved before the request/response split, so responses are tagged as
            // well.
            var infoType = StoveHeatingHelper.ByVersion(version, () => Smev3InfoType.StoveHeating_3_0_0, () => Smev3InfoType.StoveHeating_3_0_1);
            Smev3InfoTypeSave(infoType);

            // A response carries no request data to save, so processing stops after tagging.
            if (IsStoveHeatingResponse(Element))
            {
                return XmlProcessingResult.Successful;
            }

            // Deserialises into the class generated for the detected version. Both versions are
            // then handled through one shared request interface.
            var request = StoveHeatingHelper.ByVersion<StoveHeatingHelper.IStoveHeatingRequestType>(
                version,
                () => Serializer.DeserializeFromXmlElement<StoveHeating_v1_0_0.StoveHeatingRequestType>(Element),
                () => Serializer.DeserializeFromXmlElement<StoveHeating_v1_0_1.StoveHeatingRequestType>(Element));

            string testResponseResourceUri;
            // The test check runs before any database write, so test requests never reach the save
            // procedures.
            if (IsTestStoveHeatingRequest(version, request, out testResponseResourceUri))
            {
                // Запрос является тестовым; отправляем ответ; обработку не выполняем.
                SendTestStoveHeatingResponse(version, testResponseResourceUri, request.OKTMO, request.ISC);

                // Success is reported even though nothing was saved. The canned reply is the only
                // effect.
                return XmlProcessingResult.Successful;
            }

            // Обработка запроса.
            Processing(
                DocumentProcessing.ProcessingContext.СonnectionSettings,
                int.Parse(DocumentProcessing.ProcessingContext.Link),
                request);

            // The context link must parse as an int; otherwise int.Parse throws and the request is
            // neither saved nor answered.
            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Проверяет: является ли указанный XML элемент ответом на онлайн-заявление.
        /// </summary>
        private static bool IsStoveHeatingResponse(XmlElement element)
        {
            return element.LocalName == "StoveHeatingResponse";
        }

        /// <summary>
        /// Обрабатывает поступивший запрос.
        /// </summary>
        /// <param name="connectionSettings">Параметры соединения с БД.</param>
        /// <param name="linkInReq">Ссылка на таблицу входящих запросов.</param>
        /// <param name="request">Прочитанные данные запроса.</param>
        private static void Processing(ConnectionSettings connectionSettings, int linkInReq, StoveHeatingHelper.IStoveHeatingRequestType request)
        {
            SaveData(connectionSettings, linkInReq, request);

            int linkOutResp;
            Processing(connectionSettings, linkInReq, out linkOutResp);

            // The response type code is fixed for both versions. The version-specific XSD is used
            // only on the test-reply path.
            SendResponse(connectionSettings, "STOVE_HEATING_3_RESP", linkOutResp);
        }

        /// <summary>
        /// Выполняет обработку запроса.
        /// </summary>
        /// <param name="connectionSettings">Параметры соединения с БД.</param>
        /// <param name="linkInReq">Ссылка на таблицу входящих запросов.</param>
        /// <param name="linkOutResp">Ссылка на таблицу исходящих ответов.</param>
        private static void Processing(ConnectionSettings connectionSettings, int linkInReq, out int linkOutResp)
        {
            using (var db = new KsDbClient(connectionSettings))
            {
                // Входные данные:
                db.AddParameter(
                    "LinkInReq",
                    linkInReq);
                // Выходные данные:
                linkOutResp = -1;
                var parLinkOutResp = db.AddParameter(
                    "LinkOutResp",
                    linkOutResp,
                    ParameterDirection.Output);

                db.ExecuteNonQuerySp("dbo.StoveHeating3Processing");

                // The value is read only after the procedure has run, while the client is still
                // open.
                linkOutResp = (int)parLinkOutResp.Value;
            }
        }

        /// <summary>
        /// Сохраняет данные запроса.
        /// </summary>
        /// <param name="connectionSettings">Параметры соединения с БД.</param>
        /// <param name="linkInReq">Ссылка на таблицу входящих запросов.</param>
        /// <param name="request">Прочитанные данные запроса.</param>
        private static void SaveData(
            ConnectionSettings connectionSettings,
            int linkInReq,
            StoveHeatingHelper.IStoveHeatingRequestType request)
        {
            var fillData = CreateDataSet();
            FillData(linkInReq, fillData, request);

            SaveData(connectionSettings, fillData);
        }

        /// <summary>
        /// Сохраняет данные.
        /// </summary>
        /// <param name="connectionSettings">Параметры соединения с БД.</param>
        /// <param name="data">Данные для сохранения.</param>
        private static void SaveData(ConnectionSettings connectionSettings, DataSet data)
        {
            // The temp table and the procedure call share one client. The temp table exists only
            // for that connection, so the procedure must run before the client is disposed.
            using (var db = new KsDbClient(connectionSettings))
            {
                // Column names in the data set must match what the save procedure reads from the
                // temp table. Renaming a column here breaks the save.
                db.CreateTempTable(data);

                db.ExecuteNonQuerySp("dbo.StoveHeating3RequestSave");
            }
        }

        /// <summary>
        /// Записывает прочитанные данные запроса в DataSet.
        /// </summary>
        /// <param name="linkInReq">Ссылка на таблицу входящих запросов.</param>
        /// <param name="data">Данные для сохранения.</param>
        /// <param name="request">Прочитанные данные запроса.</param>
        private static void FillData(int linkInReq, DataSet data, StoveHeatingHelper.IStoveHeatingRequestType request)
        {
            // Базовые данные.
            NewRow(data.Tables[HEAD_TABLE]);
            // Index 0 is valid only because the table was created empty and exactly one row is
            // added above.
            DataRow rowHead = data.Tables[HEAD_TABLE].Rows[0];

            rowHead["LINK_IN_REQ"] = linkInReq;

            //// Блок ИнформационныйОбъект.
            rowHead["ISC"] = request.ISC;
            rowHead["OKTMO"] = request.OKTMO;
            rowHead["REQ_ID"] = request.RequestID;

            //// Блок ИнформЗаявитель.
            FillPersonName(rowHead, request.Declarant?.Item?.PersonName);
            FillIdentityDocument(rowHead, request.Declarant?.Item?.IdentityDocument);

            //// Блок Объект.
            FillBuildingAddress(rowHead, "ADR", request.BuildingAddress);
        }

        /// <summary>
        /// Записывает прочитанные данные блока BaseAddressType в DataRow.
        /// </summary>
        /// <param name="row">Строка DataRow.</param>
        /// <param name="prefix">Префикс столбца БД.</param>
        /// <param name="address">Адрес.</param>
        private static void FillBuildingAddress(DataRow row, string prefix, StoveHeatingHelper.BaseAddressType address)
        {
            if (address == null)
            {
                return;
            }

            // The region code is read separately from the region type and name, so a region
            // without a code still fills its other columns.
            row[prefix + "_REGION_CODE"] = address.Region?.Code ?? (object)DBNull.Value;

            // The element short names must match those passed to AddAdrColumns. For example,
            // "NPUNKT" with prefix "ADR" gives ADR_NPUNKT_TYPE and ADR_NPUNKT_NAME.
            FillAddressElement(row, prefix, "REGION", address.Region);
            FillAddressElement(row, prefix, "DISTRICT", address.District);
            FillAddressElement(row, prefix, "CITY", address.City);
            FillAddressElement(row, prefix, "NPUNKT", address.PopulatedLocality);
            FillAddressElement(row, prefix, "STREET", address.Street);

            row[prefix + "_HOUSE_NUM"] = address.HouseNumber ?? (object)DBNull.Value;
            row[prefix + "_BUILDING_NUM"] = address.BuildingNumber ?? (object)DBNull.Value;
            row[prefix + "_APARTMENT_NUM"] = address.ApartmentNumber ?? (object)DBNull.Value;
        }

        /// <summary>
        /// Записывает прочитанные данные блока BaseAddressElementType в DataRow.
        /// </summary>
        /// <param name="row">Строка DataRow.</param>
        /// <param name="prefix">Префикс столбца БД.</param>
        /// <param name="elementName">Короткое имя элемента адреса.</param>
        /// <param name="addressElement">Элемент адреса.</param>
        private static void FillAddressElement(DataRow row, string prefix, string elementName, StoveHeatingHelper.BaseAddressElementType addressElement)
        {
            if (addressElement == null)
            {
                return;
            }

            // Null values are written as DBNull.Value, because a DataRow column is filled from an
            // object value.
            row[prefix + "_" + elementName + "_TYPE"] = addressElement.Type ?? (object)DBNull.Value;
            row[prefix + "_" + elementName + "_NAME"] = addressElement.Name ?? (object)DBNull.Value;
        }

        /// <summary>
        /// Записывает прочитанные данные блока BaseIdentityDocumentType в DataRow.
        /// </summary>
        /// <param name="row">Строка DataRow.</param>
        /// <param name="identityDocument">Документ удостоверения личности.</param>
        private static void FillIdentityDocument(DataRow row, StoveHeatingHelper.BaseIdentityDocumentType identityDocument)
        {
            if (identityDocument == null)
            {
                return;
            }

            row["DOC_TYPE_CODE"] = identityDocument.DocumentCode ?? (object)DBNull.Value;
            row["DOC_SER"] = identityDocument.Series ?? (object)DBNull.Value;
            row["DOC_NUM"] = identityDocument.Number ?? (object)DBNull.Value;
            // The DOC_DATE column is typed DateTime, so IssueDate must be a DateTime value or
            // DBNull.
            row["DOC_DATE"] = identityDocument.IssueDate ?? (object)DBNull.Value;
            row["DOC_ISSUER"] = identityDocument.Issuer ?? (object)DBNull.Value;
            row["DOC_ISSUER_CODE"] = identityDocument.IssuerCode ?? (object)DBNull.Value;
        }

        /// <summary>
        /// Записывает прочитанные данные блока IPersonNameType в DataRow.
        /// </summary>
        /// <param name="row">Строка DataRow.</param>
        /// <param name="personName">ФИО.</param>
        private static void FillPersonName(DataRow row, StoveHeatingHelper.IPersonNameType personName)
        {
            if (personName == null)
            {
                return;
            }

            row["FM"] = personName.FamilyName ?? (object)DBNull.Value;
            row["IM"] = personName.FirstName ?? (object)DBNull.Value;
            row["OT"] = personName.Patronymic ?? (object)DBNull.Value;
        }

        /// <summary>
        /// Возвращает определение таблицы для сохранения данных.
        /// </summary>
        /// <returns>Определение таблицы.</returns>
        private static DataTable CreateHeadTable()
        {
            var tableHead = new DataTable(HEAD_TABLE)
            {
                Columns =
                {
                    {"LINK_IN_REQ", typeof(int)},
                    {"ISC", typeof(string)},
                    {"OKTMO", typeof(string)},
                    {"REQ_ID", typeof(string)},
                    {"FM", typeof(string)},
                    {"IM", typeof(string)},
                    {"OT", typeof(string)},
                    {"DOC_TYPE_CODE", typeof(string)},
                    {"DOC_SER", typeof(string)},
                    {"DOC_NUM", typeof(string)},
                    {"DOC_DATE", typeof(DateTime)},
                    {"DOC_ISSUER", typeof(string)},
                    {"DOC_ISSUER_CODE", typeof(string)},
                    {"ADR_REGION_CODE", typeof(string)},
                }
            };

            AddAdrColumns(tableHead, "REGION");
            AddAdrColumns(tableHead, "DISTRICT");
            AddAdrColumns(tableHead, "CITY");
            AddAdrColumns(tableHead, "NPUNKT");
            AddAdrColumns(tableHead, "STREET");

            tableHead.Columns.Add("ADR_HOUSE_NUM", typeof(string));
            tableHead.Columns.Add("ADR_BUILDING_NUM", typeof(string));
            tableHead.Columns.Add("ADR_APARTMENT_NUM", typeof(string));

            return tableHead;
        }

        /// <summary>
        /// Добавляет столбцы таблицы для хранения данных адреса.
        /// </summary>
        /// <param name="table">Определение таблицы.</param>
        /// <param name="elementName">Короткое имя элемента адреса.</param>
        private static void AddAdrColumns(DataTable table, string elementName)
        {
            table.Columns.Add("ADR_" + elementName + "_TYPE", typeof(string));
            table.Columns.Add("ADR_" + elementName + "_NAME", typeof(string));
        }

        /// <summary>
        /// Возвращает репозиторий для сохранения данных.
        /// </summary>
        /// <returns>Репозиторий для сохранения данных.</returns>
        private static DataSet CreateDataSet()
        {
            return new DataSet
            {
                Tables =
                {
                    CreateHeadTable()
                }
            };
        }

        /// <summary>
        /// Проверяет: является ли запрос - тестовым.
        /// </summary>
        /// <param name="version">Используемая версия.</param>
        /// <param name="request">Данные запроса.</param>
        /// <param name="responseResourceUri">Uri ответа, предназначенного для отправки.</param>
        /// <returns>Значение: True - запрос является тестовым; False - запрос не является тестовым.</returns>
        private static bool IsTestStoveHeatingRequest(
            StoveHeatingVersion version,
            StoveHeatingHelper.IStoveHeatingRequestType request,
            out string responseResourceUri)
        {
            // Each test request ID appears once per version, and each maps to its own embedded
            // reply for that version.
            var curMsgs = new List<RefMsg>
            {
                new RefMsg(
                    StoveHeatingVersion.v1_0_0,
                    "00000000-0000-0000-0000-000000000000",
                    Allabex.SMU.XML.Data.Resources.SMEV_3_REF_MSG.ALLABEX.StoveHeating.v1_0_0.StoveHeating_v1_0_0_RefMsg.Response0),
                new RefMsg(
                    StoveHeatingVersion.v1_0_0,
                    "00000000-0000-0000-0000-000000000001",
                    Allabex.SMU.XML.Data.Resources.SMEV_3_REF_MSG.ALLABEX.StoveHeating.v1_0_0.StoveHeating_v1_0_0_RefMsg.Response1),
                new RefMsg(
                    StoveHeatingVersion.v1_0_1,
                    "00000000-0000-0000-0000-000000000000",
                    Allabex.SMU.XML.Data.Resources.SMEV_3_REF_MSG.ALLABEX.StoveHeating.v1_0_1.StoveHeating_v1_0_1_RefMsg.Response0),
                new RefMsg(
                    StoveHeatingVersion.v1_0_1,
                    "00000000-0000-0000-0000-000000000001",
                    Allabex.SMU.XML.Data.Resources.SMEV_3_REF_MSG.ALLABEX.StoveHeating.v1_0_1.StoveHeating_v1_0_1_RefMsg.Response1)
            };

            // The first match wins. A request ID matched for one version does not apply to the
            // other.
            var curMsg = curMsgs.FirstOrDefault(msg => 
                (msg.Version == version) 
                && msg.RequestID.Equals(request.RequestID, StringComparison.OrdinalIgnoreCase));
            if (curMsg != null)
            {
                responseResourceUri = curMsg.ResponseResourceUri;
                return true;
            }

            // On no match the out value is null and must not be used.
            responseResourceUri = null;
            return false;
        }

        /// <summary>
        /// Отправляет тестовый ответ.
        /// </summary>
        /// <param name="version">Используемая версия.</param>
        /// <param name="responseResourceUri">Uri ответа, предназначенного для отправки.</param>
        /// <param name="oktmo">ОКТМО заявителя.</param>
        /// <param name="isc">ИСЦ заявителя.</param>
        private void SendTestStoveHeatingResponse(
            StoveHeatingVersion version,
            string responseResourceUri,
            string oktmo,
            string isc)
        {
            var response = GetTestStoveHeatingResponse(version, responseResourceUri, oktmo, isc);
            SendStoveHeatingResponse(version, response);
        }

        /// <summary>
        /// Возвращает тестовый ответ, соответствующий указанному Uri ответа.
        /// </summary>
        /// <param name="version">Используемая версия.</param>
        /// <param name="responseResourceUri">Uri ответа, предназначенного для отправки.</param>
        /// <param name="oktmo">ОКТМО заявителя.</param>
        /// <param name="isc">ИСЦ заявителя.</param>
        /// <returns>Тестовый ответ.</returns>
        private static StoveHeatingHelper.IStoveHeatingResponseType GetTestStoveHeatingResponse(
            StoveHeatingVersion version,
            string responseResourceUri,
            string oktmo,
            string isc)
        {
            var response = StoveHeatingHelper.ByVersion<StoveHeatingHelper.IStoveHeatingResponseType>(
                version,
                () => DeserializeFromEmbeddedResource<StoveHeating_v1_0_0.StoveHeatingResponseType>(responseResourceUri),
                () => DeserializeFromEmbeddedResource<StoveHeating_v1_0_1.StoveHeatingResponseType>(responseResourceUri));

            response.OKTMO = oktmo;
            response.ISC = isc;

            return response;
        }

        /// <summary>
        /// Отправляет очереь сформированного ответа.
        /// </summary>
        /// <param name="version">Используемая версия.</param>
        /// <param name="response">Сформированный ответ.</param>
        private void SendStoveHeatingResponse(StoveHeatingVersion version, StoveHeatingHelper.IStoveHeatingResponseType response)
        {
            SendStoveHeatingResponse(
                DocumentProcessing.ProcessingContext.СonnectionSettings,
                int.Parse(DocumentProcessing.ProcessingContext.Link),
                version,
                response);
        }

        /// <summary>
        /// Отправляет очереь сформированного ответа.
        /// </summary>
        /// <param name="connectionSettings">Параметры соединения с БД.</param>
        /// <param name="linkInRequest">Ссылка на обрабатываемый запрос.</param>
        /// <param name="version">Используемая версия.</param>
        /// <param name="response">Сформированный ответ.</param>
        private void SendStoveHeatingResponse(
            ConnectionSettings connectionSettings,
            int linkInRequest,
            StoveHeatingVersion version,
            StoveHeatingHelper.IStoveHeatingResponseType response)
        {
            var resourceUri = StoveHeatingHelper.ByVersion(
                version,
                () => StoveHeating_v1_0_0.XSD,
                () => StoveHeating_v1_0_1.XSD);

            // The cast assumes that the generated response types implement IXml; otherwise it
            // throws.
            OutputResponseSaveAndSend(
                connectionSettings,
                linkInRequest,
                (IXml)response,
                new[] { resourceUri },
                "StoveHeating.xml");
        }

        /// <summary>
        /// Проверяет: является ли XML элемент содержимым формы "ОНЛАЙН-ЗАЯВЛЕНИЕ на подключение печного отопления".
        /// </summary>
        /// <param name="element">XML элемент.</param>
        /// <returns>Значение: True - указанный XML элемент является данными формы "ОНЛАЙН-ЗАЯВЛЕНИЕ на подключение печного отопления"; False - указанный XML элемент не является данными этой формы.</returns>
        public static bool IsStoveHeating(XmlElement element)
        {
            return
                (
                    element.LocalName == "StoveHeatingRequest"
                    || element.LocalName == "StoveHeatingResponse"
                )
                &&
                (
                    element.NamespaceURI == "urn://x-artefacts-allabex-ru/stove-heating/1.0.0"
                    || element.NamespaceURI == "urn://x-artefacts-allabex-ru/stove-heating/1.0.1"
                );
        }

        /// <summary>
        /// Содержит данные о соответствии Uri запросов и ответов для тестовых запросов.
        /// </summary>
        private class RefMsg
        {
            /// <summary>
            /// Возвращает версию.
            /// </summary>
            public StoveHeatingVersion Version { get; }

            /// <summary>
            /// Возвращает RequestID.
            /// </summary>
            public string RequestID { get; }

            /// <summary>
            /// Возвращает ResourceUri ответа.
            /// </summary>
            public string ResponseResourceUri { get; }

            public RefMsg(StoveHeatingVersion version, string requestID, string responseResourceUri)
            {
                Version = version;
                RequestID = requestID;
                ResponseResourceUri = responseResourceUri;
            }
        }
    }
}
