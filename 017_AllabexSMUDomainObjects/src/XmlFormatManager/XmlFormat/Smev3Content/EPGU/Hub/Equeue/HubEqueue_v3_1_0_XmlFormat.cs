using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.XML.Data.XML.Smev_v3.EPGU.Hub.Equeue.HubEqueue_v3_1_0;
using Allabex.SMU.XML.Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Xml;

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Equeue
{
    /// <summary>
    /// Формат обработки СМЭВ3 epgu.gosuslugi.ru/hub/equeue/3.1.0.
    /// </summary>
    public class HubEqueue_v3_1_0_XmlFormat : Smev3XmlFormat
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="HubEqueue_v3_1_0_XmlFormat"/>.
        /// </summary>
        /// <param name="documentProcessing">Обработчик документа.</param>
        /// <param name="parentFormat">Родительский формат.</param>
        /// <param name="element">Данные формата.</param>
        public HubEqueue_v3_1_0_XmlFormat(XmlDocumentProcessing documentProcessing,
            IParentXmlFormat parentFormat, XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        # region IXmlFormat Members

        /// <summary>
        /// Выполняет обработку формата.
        /// </summary>
        /// <returns>результат обработки.</returns>
        public override XmlProcessingResult Processing()
        {
            // The info type is recorded before deserialization, so it is saved even when the
            // element fails to deserialize.
            Smev3InfoTypeSave(Smev3InfoType.EpguHubEqueue_v3_1_0);

            HubEqueueServiceRequestType requestType = Serializer.DeserializeFromXmlElement<HubEqueueServiceRequestType>(this.Element);

            // Link must hold an integer journal reference. Otherwise int.Parse throws
            // FormatException, or OverflowException when the value is out of range, and no request
            // is processed.
            return ProcessingHubEqueueServiceRequest(DocumentProcessing.ProcessingContext.СonnectionSettings,
                int.Parse(DocumentProcessing.ProcessingContext.Link), requestType);
        }

        #endregion

        # region Обработка запросов

        /// <summary>
        /// Обрабатывает запрос пользователя на операцию.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения к БД.</param>
        /// <param name="linkIn">Ссылка на запись в журнала СМЭВ.</param>
        /// <param name="requestType">Запрос пользователя.</param>
        /// <returns>Результат обработки запроса.</returns>
        private static XmlProcessingResult ProcessingHubEqueueServiceRequest(ConnectionSettings connectionSettings,
            int linkIn, HubEqueueServiceRequestType requestType)
        {
            // Item holds exactly one of the four request kinds, so at most one branch runs. The
            // order of the checks does not change the outcome.
            if (requestType.Item is bookRequest booking)
            {
                return ProcessingBookRequest(connectionSettings, linkIn, booking);
            }

            if (requestType.Item is cancelBookingRequest cancelBookingRequest)
            {
                return ProcessingCancelBookingRequest(connectionSettings, linkIn, cancelBookingRequest);
            }

            if (requestType.Item is getBookingStatusRequest getBookingStatusRequest)
            {
                return ProcessingGetBookingStatusRequest(connectionSettings, linkIn, getBookingStatusRequest);
            }

            if (requestType.Item is getSlotsRequest getSlotsRequest)
            {
                return ProcessingGetSlotsRequest(connectionSettings, linkIn, getSlotsRequest);
            }

            // An Item of any other type, or a null one, sends no response and reports Fail.
            return XmlProcessingResult.Fail;
        }

        # region Запрос свободных слотов

        /// <summary>
        /// Обрабатывает запрос свободных слотов.
        /// </summary>
        /// <param name="connectionSettings">Настройка подключения к БД.</param>
        /// <param name="linkIn">Ссылка на запись в журнала запроса.</param>
        /// <param name="request">Тело запроса.</param>
        /// <returns>Результат обработки запроса.</returns>
        private static XmlProcessingResult ProcessingGetSlotsRequest(ConnectionSettings connectionSettings, int linkIn, getSlotsRequest request)
        {
            DataSet rawData = GetSlotsRequestData(request);

            DataSet resultDataSet = ExecGetSlotsProc(connectionSettings, rawData);

            HubEqueueServiceResponseType response = GetSlotsResponse(resultDataSet);

            // The response is saved and sent only after the procedure and the response building
            // have both finished. An exception in either step leaves nothing saved or sent.
            OutputResponseSaveAndSend(connectionSettings, linkIn, response);

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Получает набор данных из запроса свободных слотов.
        /// </summary>
        /// <param name="request">Запрос получения актуальных свободных слотов времени.</param>
        /// <returns>Набор данных запроса.</returns>
        private static DataSet GetSlotsRequestData(getSlotsRequest request)
        {
            // The table names pgu_office and pgu_service and their column names go with the data
            // set into CreateTempTable. Renaming any of them changes what reaches the database
            // side.
            DataTable dtOrganizationId = new DataTable("pgu_office");
            dtOrganizationId.Columns.Add("OrganizationId", typeof(string));
            // An empty OrganizationId list gives an empty table, and the procedure still runs. A
            // null list throws NullReferenceException before any database work starts.
            foreach (string organizationId in request.OrganizationId)
            {
                DataRow newRow = dtOrganizationId.NewRow();
                newRow["OrganizationId"] = organizationId;
                dtOrganizationId.Rows.Add(newRow);
            }
            DataTable dtServiceId = new DataTable("pgu_service");
            dtServiceId.Columns.Add("ServiceId", typeof(string));
            // This follows the same rules as the organization list: an empty list gives zero rows,
            // and a null list throws.
            foreach (string serviceId in request.ServiceId)
            {
                DataRow newRow = dtServiceId.NewRow();
                newRow["ServiceId"] = serviceId;
                dtServiceId.Rows.Add(newRow);
            }
            DataSet result = new DataSet { Tables = { dtOrganizationId, dtServiceId } };
            return result;
        }

        /// <summary>
        /// Запускает процедуру получения свободных слотов.
        /// </summary>
        /// <param name="connectionSettings">Настройки подключения к БД.</param>
        /// <param name="data">Подготовленный набор данных по запросу.</param>
        /// <returns>Набор данных, содержащие свободные слоты системы.</returns>
        private static DataSet ExecGetSlotsProc(ConnectionSettings connectionSettings, DataSet data)
        {
            // Подключаемся к БД.
            CommandArguments dbArgs = new CommandArguments(connectionSettings);
            using (DbConnection connection = DataProvider.GetOpenConnection(dbArgs))
            {
                // The prepared tables and the call to dbo.pgu_get_slots share this one open
                // connection inside the using block. The procedure runs right after the data set
                // is handed to CreateTempTable, so the two steps must stay on the same connection
                // and in this order.
                CreateTempTable(dbArgs, connection, data);
                return DataProvider.ExecuteDataSet(dbArgs, connection, CommandType.StoredProcedure,
                        "dbo.pgu_get_slots", 1);
            }
        }

        /// <summary>
        /// Формирует тело ответа.
        /// </summary>
        /// <param name="dataSet">Набор данных, содержащие свободные слоты системы.</param>
        /// <returns>Тело ответа.</returns>
        private static HubEqueueServiceResponseType GetSlotsResponse(DataSet dataSet)
        {
            getSlotsResponse result = new getSlotsResponse {Slots = new List<TimeSlotType>()};
            // Only the first result table of dbo.pgu_get_slots is read. Zero rows give an empty
            // Slots list, which is still sent.
            DataTable dt = dataSet.Tables[0];
            foreach (DataRow dataRow in dt.Rows.Cast<DataRow>())
            {
                TimeSlotType slot = new TimeSlotType
                {
                    SlotId = dataRow["SlotId"].ToString(),
                    ServiceId = dataRow["ServiceId"].ToString(),
                    OrganizationId = dataRow["OrganizationId"].ToString(),
                    AreaId = dataRow["AreaId"].ToString(),
                    VisitTime = (DateTime)dataRow["VisitTime"],
                };
                result.Slots.Add(slot);
            }
            HubEqueueServiceResponseType responseType = new HubEqueueServiceResponseType
            {
                Item = result,
            };
            return responseType;
        }

        # endregion

        # region Запрос статуса бронирования

        /// <summary>
        /// Обработка запроса проверки состояния бронирования слота.
        /// </summary>
        /// <param name="connectionSettings">Настройка подключения к БД.</param>
        /// <param name="linkIn">Ссылка на запись в журнала запроса.</param>
        /// <param name="request">Тело запроса.</param>
        /// <returns>Результат обработки запроса.</returns>
        private static XmlProcessingResult ProcessingGetBookingStatusRequest(ConnectionSettings connectionSettings,
            int linkIn, getBookingStatusRequest request)
        {
            DataSet dataSet = ExecGetBookingStatusProc(connectionSettings, request);

            HubEqueueServiceResponseType response = GetBookingStatusResponse(request, dataSet);

            // This uses the same rule as the slots request: the answer goes out only if the status
            // row could be read.
            OutputResponseSaveAndSend(connectionSettings, linkIn, response);

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Запускает процедуру получения состояния бронирования слота.
        /// </summary>
        /// <param name="connectionSettings">Настройка подключения к БД.</param>
        /// <param name="request">Тело запроса.</param>
        /// <returns>Набор данных по проверке состояния бронирования слота.</returns>
        private static DataSet ExecGetBookingStatusProc(ConnectionSettings connectionSettings, getBookingStatusRequest request)
        {
            // Подключаемся к БД.
            CommandArguments dbArgs = new CommandArguments(connectionSettings);
            using (DbConnection connection = DataProvider.GetOpenConnection(dbArgs))
            {
                DbParameter paramBookId = DataProvider.CreateParameter(dbArgs, "BookId", request.BookId);
                DbParameter paramEsiaId = DataProvider.CreateParameter(dbArgs, "EsiaId", request.EsiaId);
                return DataProvider.ExecuteDataSet(dbArgs, connection, CommandType.StoredProcedure,
                    "dbo.pgu_book_status", 1, paramBookId, paramEsiaId);
            }
        }

        /// <summary>
        /// Формирует тело ответа.
        /// </summary>
        /// <param name="request">Тело запроса.</param>
        /// <param name="data">Данные по проверке состояния бронирования слота.</param>
        /// <returns>Тело ответа.</returns>
        private static HubEqueueServiceResponseType GetBookingStatusResponse(getBookingStatusRequest request, DataSet data)
        {
            // dbo.pgu_book_status must return at least one row, or this throws
            // IndexOutOfRangeException. Only the first row is read.
            DataRow dataRow = data.Tables[0].Rows[0];
            getBookingStatusResponse result = new getBookingStatusResponse
            {
                BookId = request.BookId,
                EsiaId = request.EsiaId,
                Status = new StatusType
                {
                    StatusCode = dataRow["StatusCode"].ToString(),
                    StatusMessage = dataRow["StatusMessage"].ToString(),
                },
                TimeSlot = new TimeSlotType
                {
                    SlotId = dataRow["SlotId"].ToString(),
                    ServiceId = dataRow["ServiceId"].ToString(),
                    OrganizationId = dataRow["OrganizationId"].ToString(),
                    AreaId = dataRow["AreaId"].ToString(),
                    VisitTime = (DateTime)dataRow["VisitTime"],
                },
            };
            HubEqueueServiceResponseType responseType = new HubEqueueServiceResponseType
            {
                Item = result,
            };
            return responseType;
        }

        # endregion

        # region Запрос отмены бронирования слота

        /// <summary>
        /// Обработка запроса отмены бронирования слота.
        /// </summary>
        /// <param name="connectionSettings">Настройка подключения к БД.</param>
        /// <param name="linkInReq">Ссылка на запись в журнала запроса.</param>
        /// <param name="request">Тело запроса.</param>
        /// <returns>Результат обработки запроса.</returns>
        private static XmlProcessingResult ProcessingCancelBookingRequest(ConnectionSettings connectionSettings,
            int linkInReq, cancelBookingRequest request)
        {
            // The cancellation is stored first. If dbo.pgu_book_cancel throws, the response step
            // is never reached and nothing is sent.
            CancelBookingRequestSave(connectionSettings, linkInReq, request);

            SendCancelBookingResponse(connectionSettings, linkInReq, request);

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Сохраняет запрос отмены бронирования слота.
        /// </summary>
        /// <param name="connectionSettings">Настройка подключения к БД.</param>
        /// <param name="linkInReq">Ссылка на запись в журнала запроса.</param>
        /// <param name="request">Тело запроса.</param>
        private static void CancelBookingRequestSave(ConnectionSettings connectionSettings, int linkInReq, cancelBookingRequest request)
        {
            // Подключаемся к БД.
            CommandArguments dbArgs = new CommandArguments(connectionSettings);
            using (DbConnection connection = DataProvider.GetOpenConnection(dbArgs))
            {
                DbParameter paramLinkInReq = DataProvider.CreateParameter(dbArgs, "LinkInReq", linkInReq);
                DbParameter paramBookId = DataProvider.CreateParameter(dbArgs, "BookId", request.BookId);
                DbParameter paramEsiaId = DataProvider.CreateParameter(dbArgs, "EsiaId", request.EsiaId);
                // No result is read back here. Whatever the procedure decides, the caller gets the
                // fixed answer built below.
                DataProvider.ExecuteNonQuery(dbArgs, connection, CommandType.StoredProcedure,
                    "dbo.pgu_book_cancel", paramLinkInReq, paramBookId, paramEsiaId);
            }
        }

        /// <summary>
        /// Формирует, сохраняет и отправляет ответ по запросу отмены бронирования слота.
        /// </summary>
        /// <param name="connectionSettings">Настройка подключения к БД.</param>
        /// <param name="linkInReq">Ссылка на запись в журнала запроса.</param>
        /// <param name="request">Тело запроса.</param>
        private static void SendCancelBookingResponse(ConnectionSettings connectionSettings, int linkInReq, cancelBookingRequest request)
        {
            HubEqueueServiceResponseType response = GetCancelBookingResponse(request);

            OutputResponseSaveAndSend(connectionSettings, linkInReq, response);
        }

        /// <summary>
        /// Формирует тело ответа.
        /// </summary>
        /// <param name="request">Тело запроса.</param>
        /// <returns>Тело ответа.</returns>
        private static HubEqueueServiceResponseType GetCancelBookingResponse(cancelBookingRequest request)
        {
            // The status is a fixed code and message that do not depend on anything the database
            // returned, so every cancellation that gets this far is answered the same way.
            cancelBookingResponse result = new cancelBookingResponse
            {
                BookId = request.BookId,
                EsiaId = request.EsiaId,
                Status =  new StatusType
                {
                    StatusCode = "303",
                    StatusMessage = "Бронирование слота времени отменено",
                },
            };
            HubEqueueServiceResponseType responseType = new HubEqueueServiceResponseType
            {
                Item = result,
            };
            return responseType;
        }

        # endregion

        # region Запрос бронирования слота.

        /// <summary>
        /// Обработка запроса бронирования слота.
        /// </summary>
        /// <param name="connectionSettings">Настройка подключения к БД.</param>
        /// <param name="linkInReq">Ссылка на запись в журнала запроса.</param>
        /// <param name="request">Тело запроса.</param>
        /// <returns>Результат обработки запроса.</returns>
        private static XmlProcessingResult ProcessingBookRequest(ConnectionSettings connectionSettings, int linkInReq,
            bookRequest request)
        {
            DataSet dataSet = BookRequestSave(connectionSettings, linkInReq, request);

            // When dbo.pgu_book returns no table or no rows, no response is built or sent, and the
            // method still reports Successful.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Only the first row of the first table is used, and any further rows are ignored.
                DataRow row = dataSet.Tables[0].Rows[0];

                SendBookResponse(connectionSettings, linkInReq, request, row);
            }

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Формирует, сохраняет и отправляет ответ по запросу бронирования слота.
        /// </summary>
        /// <param name="connectionSettings">Настройка подключения к БД.</param>
        /// <param name="linkInReq">Ссылка на запись в журнала запроса.</param>
        /// <param name="request">Тело запроса.</param>
        /// <param name="row">Строка данных из набора данных, полученного в результате обработки запроса.</param>
        private static void SendBookResponse(ConnectionSettings connectionSettings, int linkInReq,
            bookRequest request, DataRow row)
        {
            HubEqueueServiceResponseType response = GetBookResponse(request, row);

            OutputResponseSaveAndSend(connectionSettings, linkInReq, response);
        }

        /// <summary>
        /// Формирует тело ответа.
        /// </summary>
        /// <param name="request">Тело запроса.</param>
        /// <param name="row">Строка данных из набора данных, полученного в результате обработки запроса.</param>
        /// <returns>Тело ответа.</returns>
        private static HubEqueueServiceResponseType GetBookResponse(bookRequest request, DataRow row)
        {
            bookResponse result = new bookResponse
            {
                BookId = request.BookId,
                EsiaId = request.EsiaId,
                Status = new StatusType
                {
                    StatusCode = row["StatusCode"].ToString(),
                    StatusMessage = row["StatusMessage"].ToString(),
                },
                TimeSlot = new TimeSlotType
                {
                    SlotId = request.SlotId[0],
                    ServiceId = row["ServiceId"].ToString(),
                    OrganizationId = request.OrganizationId,
                    AreaId = row["AreaId"].ToString(),
                    VisitTime = (DateTime)row["VisitTime"],
                    Duration = row["Duration"].To<byte?>(),
                },
            };
            HubEqueueServiceResponseType responseType = new HubEqueueServiceResponseType
            {
                Item = result,
            };
            return responseType;
        }

        /// <summary>
        /// Сохраняет запрос на бронирование слота.
        /// </summary>
        /// <param name="connectionSettings">Настройка подключения к БД.</param>
        /// <param name="linkInReq">Ссылка на запись в журнала запроса.</param>
        /// <param name="request">Тело запроса.</param>
        /// <returns>Набор данных.</returns>
        private static DataSet BookRequestSave(ConnectionSettings connectionSettings, int linkInReq, bookRequest request)
        {
            // Подключаемся к БД.
            CommandArguments dbArgs = new CommandArguments(connectionSettings);
            using (DbConnection connection = DataProvider.GetOpenConnection(dbArgs))
            {
                DbParameter paramLinkInReq = DataProvider.CreateParameter(dbArgs, "LinkInReq", linkInReq);
                DbParameter paramBookId = DataProvider.CreateParameter(dbArgs, "BookId", request.BookId);
                // Only SlotId[0] is booked. An empty SlotId array throws IndexOutOfRangeException
                // before the procedure is called, and extra slot ids are never passed on.
                DbParameter paramSlotId = DataProvider.CreateParameter(dbArgs, "SlotId", request.SlotId[0]);
                DbParameter paramOrganizationId = DataProvider.CreateParameter(dbArgs, "OrganizationId", request.OrganizationId);
                // The enum is sent as its underlying integer value, so reordering or renumbering
                // the members of UserType changes what the procedure receives.
                DbParameter paramUserType = DataProvider.CreateParameter(dbArgs, "UserType", (int) request.UserType);
                DbParameter paramEsiaId = DataProvider.CreateParameter(dbArgs, "EsiaId", request.EsiaId);
                DbParameter paramLastName = DataProvider.CreateParameter(dbArgs, "LastName", request.LastName);
                DbParameter paramFirstName = DataProvider.CreateParameter(dbArgs, "FirstName", request.FirstName);
                DbParameter paramMiddleName = DataProvider.CreateParameter(dbArgs, "MiddleName", request.MiddleName);
                DbParameter paramEmail = DataProvider.CreateParameter(dbArgs, "Email", request.Email);
                DbParameter paramMobilePhone = DataProvider.CreateParameter(dbArgs, "MobilePhone", request.MobilePhone);
                DbParameter paramUserSnils = DataProvider.CreateParameter(dbArgs, "UserSnils", request.UserSnils);
                DbParameter paramCaseNumber = DataProvider.CreateParameter(dbArgs, "CaseNumber", request.CaseNumber);
                DbParameter paramPreliminaryReservation = DataProvider.CreateParameter(dbArgs, "PreliminaryReservation", request.PreliminaryReservation);
                DbParameter paramPreliminaryReservationPeriod = DataProvider.CreateParameter(dbArgs, "PreliminaryReservationPeriod", request.PreliminaryReservationPeriod);
                // Forces the period to go to dbo.pgu_book as a 16-bit integer, whatever type
                // CreateParameter would infer from the request value, so the procedure receives
                // the type it declares.
                paramPreliminaryReservationPeriod.DbType = DbType.Int16;
                DataSet dataSet = DataProvider.ExecuteDataSet(dbArgs, connection, CommandType.StoredProcedure,
                    "dbo.pgu_book", 1, paramLinkInReq, paramBookId, paramSlotId, paramOrganizationId,
                    paramUserType, paramEsiaId, paramLastName, paramFirstName, paramMiddleName, paramEmail,
                    paramMobilePhone, paramUserSnils, paramCaseNumber, paramPreliminaryReservation,
                    paramPreliminaryReservationPeriod);
                return dataSet;
            }
        }

        # endregion
        #endregion

        /// <summary>
        /// Проверяет соответствие формату.
        /// </summary>
        /// <param name="element">Элемент для проверки.</param>
        /// <returns>Результат проверки.</returns>
        public static bool IsHubEqueue_v3_1_0(XmlElement element)
        {
            // Both the local name and the namespace must match exactly. The element prefix is
            // ignored, and a different protocol version in the namespace does not match.
            return element.LocalName == "HubEqueueServiceRequest" &&
                   element.NamespaceURI == "http://epgu.gosuslugi.ru/hub/equeue/3.1.0";
        }
    }
}
