/*
 * Handles an incoming FormData element for the advertising hub service, version 3.1.3. It
 * deserializes the element, scans its items to find the request kind, and runs one of five
 * branches: cancel, text message, object list, object attributes, or a new statement. The lookup
 * branches call stored procedures and build their replies from the returned rows. A statement
 * builds an empty import DataSet, adds the order row, passes the DataSet to nested processing of
 * each attached XML package, imports it into the database and then confirms registration. Every
 * reply is sent through SendFormDataResponse against the same incoming link number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using Allabex.Core.Chips.Archivers;
using Allabex.Core.Data;
using Allabex.Core.Data.Client;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.DomainObjects.WS;
using Allabex.SMU.DomainObjects.XmlFormatManager.XmlProcessing;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.XML.Data.XML.Smev_v3.EPGU.Hub.Advertising.v3_1_3;
using Allabex.SMU.XML.Serialization;
using SevenZip;

// ReSharper disable once CheckNamespace

namespace Allabex.SMU.DomainObjects.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Advertising.v3_1_3
{
    /// <summary>
    /// Xml формат
    /// Оказание услуги по установке и эксплуатации рекламной конструкции на соответствующей территории, аннулировании такого разрешения
    /// Сущность: epgu.hub.advertising (version 3.1.3)
    /// FORM_KINDS.XMLNS = http://epgu.gosuslugi.ru/hub/advertising/3.1.3
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class HubAdvertising_v3_1_3_XmlFormat : PguXmlFormat
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="documentProcessing"></param>
        /// <param name="parentFormat"></param>
        /// <param name="element"></param>
        public HubAdvertising_v3_1_3_XmlFormat(XmlDocumentProcessing documentProcessing,
                                               IParentXmlFormat parentFormat,
                                               XmlElement element)
            : base(documentProcessing, parentFormat, element)
        {
        }

        /// <summary>
        /// Обработка запроса
        /// </summary>
        /// <returns></returns>
        public override XmlProcessingResult Processing()
        {
            // Сохранить информацию о типе запроса
            Smev3InfoTypeSave(Smev3InfoType.EpguHubAdvertising_v3_1_3);

            // Десериализуем элемент FormData.
            var formData = Serializer.DeserializeFromXmlElement<HubAdvertising_v3_1_3.FormDataType>(Element);

            // The context stores the link as a string, so int.Parse turns it back into the
            // incoming message number. A value that is not an integer throws FormatException
            // before anything is processed. The same number is later used for the database
            // procedures and for saving the reply.
            return ProcessingFormData(DocumentProcessing.ProcessingContext.СonnectionSettings,
                                      int.Parse(DocumentProcessing.ProcessingContext.Link),
                                      formData, Logger);
        }

        /// <summary>
        /// Items are read in document order. The first item that is a cancel, text, object-list or
        /// object-attribute request ends the scan and decides the result. Any later items are
        /// ignored. For example, items {long 500, CancelRequestType} cancel at the second item, and
        /// the 500 is never used. Long and DateTime items only collect values; if several occur,
        /// the last one wins. A statement is chosen only when the scan ends with no request item
        /// and both values present.
        /// </summary>
        private static XmlProcessingResult ProcessingFormData(ConnectionSettings connectionSettings,
                                                              int linkIn,
                                                              HubAdvertising_v3_1_3.FormDataType formData,
                                                              SessionLogger logger)
        {
            // Nullable locals record whether a long or a DateTime item was seen at all, not just
            // its value.
            long? orderId = null;
            DateTime? statementDate = null;
            // If Items is null, the foreach throws NullReferenceException. An empty Items array
            // falls through to the final Fail.
            foreach (var t in formData.Items)
            {
                // The pattern test matches only a boxed long. A boxed int or any other numeric
                // type does not set orderId.
                if (t is long)
                {
                    orderId = (long) t;
                }

                if (t is DateTime)
                {
                    statementDate = (DateTime) t;
                }

                // Each "as" cast yields null for other item types, so only the matching branch
                // runs. Its return ends the whole method.
                var cancelRequestType = t as HubAdvertising_v3_1_3.CancelRequestType;
                if (cancelRequestType != null)
                {
                    return
                        ProcessingCancelRequest(logger, connectionSettings, linkIn, formData.OKTMO,
                                                cancelRequestType);
                }

                var textRequestType = t as HubAdvertising_v3_1_3.TextRequestType;
                if (textRequestType != null)
                {
                    return ProcessingTextRequest(logger, connectionSettings, linkIn, formData.OKTMO, textRequestType);
                }

                var getObjectsRequestType = t as HubAdvertising_v3_1_3.GetObjectsRequestType;
                if (getObjectsRequestType != null)
                {
                    return ProcessingGetObjectsRequest(connectionSettings, linkIn, formData.OKTMO, getObjectsRequestType);
                }

                var getObjectParamRequestType = t as HubAdvertising_v3_1_3.GetObjectParamRequestType;
                if (getObjectParamRequestType != null)
                {
                    return ProcessingGetObjectParamRequest(connectionSettings, linkIn, formData.OKTMO,
                                                           getObjectParamRequestType);
                }
            }

            // Example: items {long 500, DateTime d} contain no request item, so
            // ProcessingStatement runs with order 500 and date d. With only the long present, the
            // method returns Fail.
            if (orderId.HasValue && statementDate.HasValue)
            {
                return ProcessingStatement(connectionSettings, linkIn, formData.OKTMO,
                                           orderId.Value, statementDate.Value, logger);
            }

            // Reached when there are no items, when no item is recognised, or when only one of the
            // two statement values was found.
            return XmlProcessingResult.Fail;
        }

        #region Отмена заявления

        /// <summary>
        /// The cancel procedure must succeed before any reply is built. On failure, nothing is sent
        /// to the portal.
        /// </summary>
        private static XmlProcessingResult ProcessingCancelRequest(SessionLogger logger,
                                                                   ConnectionSettings connectionSettings,
                                                                   int linkIn,
                                                                   string oktmo,
                                                                   HubAdvertising_v3_1_3.CancelRequestType cancelRequestType)
        {
            // The order id and reason come straight from the cancel request. The boolean result is
            // the only signal used to choose between Fail and sending the reply.
            var cancelOk = ExecCancelRequestProc(logger, connectionSettings, linkIn,
                                                 cancelRequestType.OrderId, cancelRequestType.Reason);

            if (!cancelOk)
            {
                return XmlProcessingResult.Fail;
            }

            // The reply echoes the OKTMO from the incoming FormData and the order id from the
            // cancel request.
            SendCancelResponse(connectionSettings, linkIn, oktmo, cancelRequestType.OrderId);

            return XmlProcessingResult.Successful;
        }

        private static void SendCancelResponse(ConnectionSettings connectionSettings, int linkIn, string oktmo,
                                               long orderId)
        {
            // The fixed comment reports cancellation as in progress, not finished. The Result
            // field is set to the generated enum member Item.
            var formDataResponse = new HubAdvertising_v3_1_3.FormDataResponseType
                                   {
                                       OKTMO = oktmo,
                                       Item = new HubAdvertising_v3_1_3.CancelResponseType
                                              {
                                                  OrderId = orderId,
                                                  Comment = "В процессе отмены",
                                                  Result = HubAdvertising_v3_1_3.CancelResponseResultType.Item
                                              }
                                   };

            SendFormDataResponse(connectionSettings, linkIn, formDataResponse);
        }

        #endregion

        #region Сообщение

        /// <summary>
        /// Works like the cancel branch: the procedure result decides whether a reply is sent at
        /// all.
        /// </summary>
        private static XmlProcessingResult ProcessingTextRequest(SessionLogger logger,
                                                                 ConnectionSettings connectionSettings,
                                                                 int linkIn,
                                                                 string oktmo,
                                                                 HubAdvertising_v3_1_3.TextRequestType textRequestType)
        {
            // Passes the order id and free text of the message to the procedure. Only its boolean
            // outcome is used here.
            var textOk = ExecTextRequestProc(logger, connectionSettings, linkIn,
                                             textRequestType.OrderId, textRequestType.Text);

            if (!textOk)
            {
                return XmlProcessingResult.Fail;
            }

            SendTextResponse(connectionSettings, linkIn, oktmo, textRequestType.OrderId);

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// The text reply carries only the order id and the Result member Item, with no comment.
        /// </summary>
        private static void SendTextResponse(ConnectionSettings connectionSettings, int linkIn, string oktmo,
                                             long orderId)
        {
            var formDataResponse = new HubAdvertising_v3_1_3.FormDataResponseType
                                   {
                                       OKTMO = oktmo,
                                       Item = new HubAdvertising_v3_1_3.TextResponseType
                                              {
                                                  OrderId = orderId,
                                                  Result = HubAdvertising_v3_1_3.TextResponseResultType.Item
                                              }
                                   };

            SendFormDataResponse(connectionSettings, linkIn, formDataResponse);
        }

        #endregion

        #region Запрос объектов

        /// <summary>
        /// Runs the lookup, builds the reply and sends it. It returns Successful on every path that
        /// does not throw. A database or mapping exception propagates to the caller.
        /// </summary>
        private static XmlProcessingResult ProcessingGetObjectsRequest(ConnectionSettings connectionSettings, int linkIn,
                                                                       string oktmo,
                                                                       HubAdvertising_v3_1_3.GetObjectsRequestType
                                                                           getObjectsRequestType)
        {
            // Only the organization and object group codes are sent to the procedure. The
            // request's order id is used later, only to label the reply.
            var dataSet = ExecGetObjectsProc(connectionSettings, getObjectsRequestType.OrganizationCode,
                                             getObjectsRequestType.ObjectGroupCode);

            var getObjectsResponseType = GetObjectsResponse(getObjectsRequestType.OrderId, oktmo, dataSet);

            SendFormDataResponse(connectionSettings, linkIn, getObjectsResponseType);

            return XmlProcessingResult.Successful;
        }

        private static DataSet ExecGetObjectsProc(ConnectionSettings connectionSettings,
                                                  string organizationCode, string objectGroupCode)
        {
            // The three parameters are created against this CommandArguments instance, which is
            // also used to open the connection and run the procedure.
            var commandArguments = new CommandArguments(connectionSettings);

            var organizationCodePrm = DataProvider.CreateParameter(commandArguments,
                                                                   "OrganizationCode", organizationCode);
            var objectGroupCodePrm = DataProvider.CreateParameter(commandArguments,
                                                                  "ObjectGroupCode", objectGroupCode);
            // ShowBusy is fixed at 0 for every call from here.
            var showBusyPrm = DataProvider.CreateParameter(commandArguments,
                                                           "ShowBusy", 0);

            // The connection is disposed when the using block ends. The returned DataSet is an
            // in-memory ADO.NET object and stays readable after that.
            using (var connection = DataProvider.GetOpenConnection(commandArguments))
            {
                var dataSet = DataProvider.ExecuteDataSet(commandArguments, connection, CommandType.StoredProcedure,
                                                          "dbo.pgu_adv_get_objects", 1,
                                                          organizationCodePrm, objectGroupCodePrm, showBusyPrm);
                return dataSet;
            }
        }

        /// <summary>
        /// Expects at least two result tables. The url comes from the first row of the first table
        /// through GetCellValueString00, and the objects come from the second table. A result with
        /// fewer than two tables throws when Tables[1] is read.
        /// </summary>
        private static HubAdvertising_v3_1_3.FormDataResponseType GetObjectsResponse(long orderId, string oktmo, DataSet dataSet)
        {
            var getObjectsResponseType = new HubAdvertising_v3_1_3.GetObjectsResponseType
                                         {
                                             OrderId = orderId,
                                             Url = GetCellValueString00(dataSet, "url"),
                                             Object = new List<HubAdvertising_v3_1_3.ObjectType>()
                                         };

            // Each row of the second table becomes one ObjectType, in row order. Zero rows give an
            // empty Object list rather than null. A DBNull in code or name throws
            // InvalidCastException on the string cast.
            foreach (var rowObject in dataSet.Tables[1].Rows.Cast<DataRow>())
            {
                var objectType = new HubAdvertising_v3_1_3.ObjectType
                                 {
                                     ObjectCode = ((String)rowObject["code"]),
                                     ObjectName = ((String)rowObject["name"])
                                 };

                getObjectsResponseType.Object.Add(objectType);
            }

            // The reply wrapper carries the OKTMO from the request alongside the built response
            // item.
            var formDataResponseType = new HubAdvertising_v3_1_3.FormDataResponseType
                                       {
                                           Item = getObjectsResponseType,
                                           OKTMO = oktmo
                                       };

            return formDataResponseType;
        }
        #endregion

        #region Запрос атрибутов объекта

        /// <summary>
        /// Same shape as the object-list branch: one procedure call, one reply, and Successful
        /// unless something throws.
        /// </summary>
        private static XmlProcessingResult ProcessingGetObjectParamRequest(ConnectionSettings connectionSettings, int linkIn,
                                                                           string oktmo,
                                                                           HubAdvertising_v3_1_3.
                                                                               GetObjectParamRequestType
                                                                               getObjectParamRequestType)
        {
            // Only the object code from the request reaches the procedure.
            var dataSet = ExecGetObjectParamProc(connectionSettings, getObjectParamRequestType.ObjectCode);

            var formDataResponseType = GetObjectParamResponse(getObjectParamRequestType.OrderId, oktmo, dataSet);

            SendFormDataResponse(connectionSettings, linkIn, formDataResponseType);

            return XmlProcessingResult.Successful;
        }

        private static DataSet ExecGetObjectParamProc(ConnectionSettings connectionSettings,
                                                      string objectCode)
        {
            var commandArguments = new CommandArguments(connectionSettings);

            var objectCodePrm = DataProvider.CreateParameter(commandArguments,
                                                             "ObjectCode", objectCode);

            using (var connection = DataProvider.GetOpenConnection(commandArguments))
            {
                // The procedure receives the single ObjectCode parameter. The result is read as
                // one row of object data.
                var dataSet = DataProvider.ExecuteDataSet(commandArguments, connection,
                                                          CommandType.StoredProcedure,
                                                          "dbo.pgu_adv_get_object_param", 1, objectCodePrm);
                return dataSet;
            }
        }

        /// <summary>
        /// Every field, including each address part, is read from the same single row through
        /// GetCellValueString00. One row of the procedure result therefore fills the whole reply.
        /// Paired columns such as region_code and region become one coded element through
        /// GetDataElementType.
        /// </summary>
        private static HubAdvertising_v3_1_3.FormDataResponseType GetObjectParamResponse(long orderId, string oktmo, DataSet dataSet)
        {
            var objectType = new HubAdvertising_v3_1_3.GetObjectParamResponseType
                             {
                                 OrderId = orderId,
                                 ObjectType = GetCellValueString00(dataSet, "object_type"),
                                 ObjectCharacteristics = GetCellValueString00(dataSet,
                                                                              "object_characteristics"),
                                 ObjectAddress = new HubAdvertising_v3_1_3.AddressType
                                                 {
                                                     FullAddress =
                                                         GetCellValueString00(dataSet, "full_address"),
                                                     Index = GetCellValueString00(dataSet, "index"),
                                                     Region =
                                                         GetDataElementType(dataSet, "region_code", "region"),
                                                     Area =
                                                         GetDataElementType(dataSet, "area_code", "area"),
                                                     City =
                                                         GetDataElementType(dataSet, "city_code", "city"),
                                                     CityArea =
                                                         GetDataElementType(dataSet, "city_area_code",
                                                                            "city_area"),
                                                     Place =
                                                         GetDataElementType(dataSet, "place_code", "place"),
                                                     Street =
                                                         GetDataElementType(dataSet, "street_code", "street"),
                                                     AdditionalArea =
                                                         GetDataElementType(dataSet, "additional_area_code",
                                                                            "additional_area"),
                                                     AdditionalStreet =
                                                         GetDataElementType(dataSet, "additional_street_code",
                                                                            "additional_street"),
                                                     House =
                                                         GetDataElementType(dataSet, "house_code", "house"),
                                                     Building1 =
                                                         GetCellValueString00(dataSet, "building1"),
                                                     Building2 =
                                                         GetCellValueString00(dataSet, "building2"),
                                                     Apartment = GetCellValueString00(dataSet, "apartment")
                                                 }
                             };

            var formDataResponseType = new HubAdvertising_v3_1_3.FormDataResponseType
                                       {
                                           Item = objectType,
                                           OKTMO = oktmo
                                       };

            return formDataResponseType;
        }

        /// <summary>
        /// Builds one code and value element from two columns of the same row. For example, the
        /// columns "city_code" and "city" give Code and Value for City. An element object is
        /// created even when both cells hold no value.
        /// </summary>
        private static HubAdvertising_v3_1_3.DataElementType GetDataElementType(DataSet dataSet,
                                                                                string codeColumn, string valueColumn)
        {
            return new HubAdvertising_v3_1_3.DataElementType
                   {
                       Code = GetCellValueString00(dataSet, codeColumn),
                       Value = GetCellValueString00(dataSet, valueColumn)
                   };
        }

        #endregion

        #region Заявление

        /// <summary>
        /// The steps run in a fixed order. The import DataSet must exist before the order row is
        /// added, and attachments are processed into it before Import sends it to the database. The
        /// confirmation is sent only if Import returns without throwing, so a failed import leaves
        /// the portal without a registration message.
        /// </summary>
        private static XmlProcessingResult ProcessingStatement(ConnectionSettings connectionSettings, int linkIn, string oktmo,
                                                               long orderId, DateTime statementDate, SessionLogger logger)
        {
            // The log records the request kind and order id before any database work, so the order
            // can be traced even if a later step throws.
            logger.InfoFormat(@"Обработка входящего запроса ""Выдача разрешений на установку рекламных конструкций на соответствующей территории"".");
            logger.InfoFormat("\tOrderId: {0}", orderId);

            // Создаем DataSet для импорта заявления
            var importDataSet = CreateImportDataSet();

            // Заполняем
            FillOrderDataSet(importDataSet, orderId, statementDate);

            // Обработка вложений
            ProcessingAttachments(logger, connectionSettings, importDataSet, linkIn);

            // Создаем заявление
            Import(connectionSettings, importDataSet, linkIn);

            // Отправляем подтверждение регистрации заявления
            SendChangeOrderInfo(connectionSettings, linkIn, oktmo, orderId);

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Reports the order as registered. The portal order id is echoed as PguId, and status
        /// TechCode is set to 1. The reply also marks cancellation and further messages as allowed
        /// for this order.
        /// </summary>
        private static void SendChangeOrderInfo(ConnectionSettings connectionSettings, int linkIn, string oktmo, long orderId)
        {
            var formDataResponse = new HubAdvertising_v3_1_3.FormDataResponseType
                               {
                                   OKTMO = oktmo,
                                   Item = new HubAdvertising_v3_1_3.ChangeOrderInfoType
                                          {
                                              OrderId = new HubAdvertising_v3_1_3.OrderIdType
                                                        {
                                                            PguId = orderId,
                                                        },
                                              StatusCode = new HubAdvertising_v3_1_3.StatusCodeType
                                                           {
                                                               TechCode = 1,
                                                           },
                                              CancelAllowed = true,
                                              SendMessageAllowed = true,
                                              Comment = "Заявление зарегистрировано"
                                          }
                               };

            SendFormDataResponse(connectionSettings, linkIn, formDataResponse);
        }

        /// <summary>
        /// Adds exactly one row to the orders table. Only LINK, ORDER_ID and STATEMENT_DATE are
        /// set; every other column of that row stays DBNull here.
        /// </summary>
        private static void FillOrderDataSet(DataSet dataSet, long orderId, DateTime statementDate)
        {
            // The name must match the table created in CreateImportDataSet. DataTableCollection
            // returns null for an unknown name, which would make NewRow throw.
            var ordersTable = dataSet.Tables["pgu_order_advertising"];

            // Регистрируем запись в таблице заявлений
            var ordersRow = ordersTable.NewRow();
            ordersRow["LINK"] = 1;
            // ORDER_ID is a string column, so the long is formatted with the invariant culture.
            // For example, 500 becomes "500" with no group separators.
            ordersRow["ORDER_ID"] = orderId.ToString(CultureInfo.InvariantCulture);
            ordersRow["STATEMENT_DATE"] = statementDate;
            ordersTable.Rows.Add(ordersRow);
        }

        /// <summary>
        /// Builds an empty DataSet with five named tables and typed columns: orders, owner
        /// agreements, individuals, legal entities and addresses. FillOrderDataSet looks up the
        /// orders table by name. Import passes the whole set to CreateTempTable, so table and
        /// column names here are what that step receives.
        /// </summary>
        private static DataSet CreateImportDataSet()
        {
            var result = new DataSet();

            // Таблица в которую загружаются заявления
            var ordersTable = new DataTable("pgu_order_advertising");
            ordersTable.Columns.Add("LINK", typeof(int));
            ordersTable.Columns.Add("ORDER_ID", typeof(string));
            ordersTable.Columns.Add("STATEMENT_DATE", typeof(DateTime));
            ordersTable.Columns.Add("SERVICE_TYPE", typeof(string));
            ordersTable.Columns.Add("LINK_SERVICE", typeof(int));
            ordersTable.Columns.Add("CODE_OFFICE", typeof(string));
            ordersTable.Columns.Add("LINK_OFFICE", typeof(int));
            ordersTable.Columns.Add("BOOK_ID", typeof(string));
            ordersTable.Columns.Add("UIN", typeof(string));
            ordersTable.Columns.Add("LINK_INDIVIDUAL", typeof(int));
            ordersTable.Columns.Add("LINK_LEGAL", typeof(int));
            ordersTable.Columns.Add("PLACING_ADVERTISING", typeof(int));
            ordersTable.Columns.Add("PLACING_TYPE", typeof(int));
            ordersTable.Columns.Add("IS_OWNER", typeof(bool));
            ordersTable.Columns.Add("VALIDITY_PERIOD", typeof(int));
            ordersTable.Columns.Add("LINK_OBJECT", typeof(int));
            ordersTable.Columns.Add("OBJECT_CODE", typeof(string));
            ordersTable.Columns.Add("OBJECT_NAME", typeof(string));
            ordersTable.Columns.Add("OBJECT_TYPE", typeof(string));
            ordersTable.Columns.Add("OBJECT_CHARACTERISTICS", typeof(string));
            ordersTable.Columns.Add("LINK_APP_TYPE", typeof(int));
            ordersTable.Columns.Add("APP_CODE", typeof(string));
            ordersTable.Columns.Add("APP_NAME", typeof(string));
            ordersTable.Columns.Add("APP_DESC", typeof(string));
            ordersTable.Columns.Add("APP_HEIGHT", typeof(int));
            ordersTable.Columns.Add("APP_WIDTH", typeof(int));
            ordersTable.Columns.Add("APP_AREA", typeof(int));
            ordersTable.Columns.Add("APP_BACKLIGHT", typeof(int));
            ordersTable.Columns.Add("LINK_ADDRESS", typeof(int));
            result.Tables.Add(ordersTable);

            // Таблица согласований с владельцами
            var agrmTable = new DataTable("pgu_order_adv_agreement");
            agrmTable.Columns.Add("LINK_ORDER", typeof(int));
            agrmTable.Columns.Add("LINK_INDIVIDUAL", typeof(int));
            agrmTable.Columns.Add("LINK_LEGAL", typeof(int));
            agrmTable.Columns.Add("RESULT", typeof(int));
            result.Tables.Add(agrmTable);

            // Таблица в которую загружаются физические лица
            var completeIndividualTable = new DataTable("pgu_individual");
            completeIndividualTable.Columns.Add("LINK", typeof(int));
            completeIndividualTable.Columns.Add("TYPE", typeof(int));
            completeIndividualTable.Columns.Add("LAST_NAME", typeof(string));
            completeIndividualTable.Columns.Add("FIRST_NAME", typeof(string));
            completeIndividualTable.Columns.Add("MIDDLE_NAME", typeof(string));
            completeIndividualTable.Columns.Add("BIRTH_DATE", typeof(DateTime));
            completeIndividualTable.Columns.Add("SEX", typeof(int));
            completeIndividualTable.Columns.Add("SNILS", typeof(string));
            completeIndividualTable.Columns.Add("INN", typeof(string));
            completeIndividualTable.Columns.Add("OGRNIP", typeof(string));
            completeIndividualTable.Columns.Add("PHONE", typeof(string));
            completeIndividualTable.Columns.Add("MAIL", typeof(string));
            completeIndividualTable.Columns.Add("IDENTITY_DOC_SERIES", typeof(string));
            completeIndividualTable.Columns.Add("IDENTITY_DOC_NUMBER", typeof(string));
            completeIndividualTable.Columns.Add("IDENTITY_DOC_ISSUE_DATE", typeof(DateTime));
            completeIndividualTable.Columns.Add("IDENTITY_DOC_ISSUE_CODE", typeof(string));
            completeIndividualTable.Columns.Add("IDENTITY_DOC_ISSUED", typeof(string));
            completeIndividualTable.Columns.Add("CITIZENSHIP", typeof(string));
            completeIndividualTable.Columns.Add("BIRTH_COUNTRY", typeof(string));
            completeIndividualTable.Columns.Add("BIRTH_PLACE", typeof(string));
            completeIndividualTable.Columns.Add("LINK_ADDRESS", typeof(int));
            result.Tables.Add(completeIndividualTable);

            // Таблица в которую загружаются юридические лица
            var completeLegalTable = new DataTable("pgu_legal");
            completeLegalTable.Columns.Add("LINK", typeof(int));
            completeLegalTable.Columns.Add("OPF", typeof(string));
            completeLegalTable.Columns.Add("FULL_NAME", typeof(string));
            completeLegalTable.Columns.Add("SHORT_NAME", typeof(string));
            completeLegalTable.Columns.Add("INN", typeof(string));
            completeLegalTable.Columns.Add("OGRN", typeof(string));
            completeLegalTable.Columns.Add("KPP", typeof(string));
            completeLegalTable.Columns.Add("CHIEF_POST", typeof(string));
            completeLegalTable.Columns.Add("CHIEF_LAST_NAME", typeof(string));
            completeLegalTable.Columns.Add("CHIEF_FIRST_NAME", typeof(string));
            completeLegalTable.Columns.Add("CHIEF_MIDDLE_NAME", typeof(string));
            completeLegalTable.Columns.Add("PHONE", typeof(string));
            completeLegalTable.Columns.Add("FAX", typeof(string));
            completeLegalTable.Columns.Add("MAIL", typeof(string));
            // Legal entities have two separate integer address link columns, unlike individuals,
            // which have one LINK_ADDRESS.
            completeLegalTable.Columns.Add("LINK_ADDRESS_L", typeof(int));
            completeLegalTable.Columns.Add("LINK_ADDRESS_P", typeof(int));
            result.Tables.Add(completeLegalTable);

            // Таблица в которую загружаются адреса
            var addressTable = new DataTable("pgu_address");
            addressTable.Columns.Add("LINK", typeof(int));
            addressTable.Columns.Add("FULL_ADDRESS", typeof(string));
            addressTable.Columns.Add("INDEX", typeof(string));
            addressTable.Columns.Add("REGION", typeof(string));
            addressTable.Columns.Add("REGION_CODE", typeof(string));
            addressTable.Columns.Add("AREA", typeof(string));
            addressTable.Columns.Add("AREA_CODE", typeof(string));
            addressTable.Columns.Add("CITY", typeof(string));
            addressTable.Columns.Add("CITY_CODE", typeof(string));
            addressTable.Columns.Add("CITY_AREA", typeof(string));
            addressTable.Columns.Add("CITY_AREA_CODE", typeof(string));
            addressTable.Columns.Add("PLACE", typeof(string));
            addressTable.Columns.Add("PLACE_CODE", typeof(string));
            addressTable.Columns.Add("STREET", typeof(string));
            addressTable.Columns.Add("STREET_CODE", typeof(string));
            addressTable.Columns.Add("ADDITIONAL_AREA", typeof(string));
            addressTable.Columns.Add("ADDITIONAL_AREA_CODE", typeof(string));
            addressTable.Columns.Add("ADDITIONAL_STREET", typeof(string));
            addressTable.Columns.Add("ADDITIONAL_STREET_CODE", typeof(string));
            addressTable.Columns.Add("HOUSE", typeof(string));
            addressTable.Columns.Add("HOUSE_CODE", typeof(string));
            addressTable.Columns.Add("BUILDING1", typeof(string));
            addressTable.Columns.Add("BUILDING2", typeof(string));
            addressTable.Columns.Add("APARTMENT", typeof(string));
            result.Tables.Add(addressTable);

            return result;
        }

        /// <summary>
        /// Both steps use one open connection, in this order. The import procedure runs only after
        /// CreateTempTable has finished with the DataSet, and the connection is closed after the
        /// procedure returns.
        /// </summary>
        private static void Import(ConnectionSettings connectionSettings, DataSet data, int link)
        {
            var arguments = new CommandArguments(connectionSettings);
            using (var connection = DataProvider.GetOpenConnection(arguments))
            {
                CreateTempTable(arguments, connection, data);
                ExecImportProc(arguments, connection, link);
            }
        }

        /// <summary>
        /// Calls dbo.pgu_adv_import as a stored procedure with no parameters, on the connection
        /// opened in Import.
        /// </summary>
        private static void ExecImportProc(CommandArguments arguments, DbConnection connection, int link)
        {
            DataProvider.ExecuteNonQuery(arguments, connection, CommandType.StoredProcedure,
                                         "dbo.pgu_adv_import");
        }

        /// <summary>
        /// Every XML file taken from the attachment archive is processed against the same import
        /// DataSet. The only exception is a file whose whole archive name equals req.xml, compared
        /// ignoring case. A name with a folder prefix does not match that check.
        /// </summary>
        private static void ProcessingAttachments(SessionLogger logger, ConnectionSettings connectionSettings,
                                                  DataSet ds, int linkIn)
        {
            var attachments = GetAttachmentDocuments(connectionSettings, linkIn);
            foreach (var attachment in attachments)
            {
                var fileName = attachment.Key;
                // Case-insensitive comparison means "REQ.XML" is skipped as well.
                if ("req.xml".Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                // Обработка XML пакета
                ProcessingAttachments(connectionSettings, ds, linkIn, logger, attachment.Value);
            }
        }

        /// <summary>
        /// Builds a fresh processing context for one attached package. The link is written back as
        /// an invariant string, so int.Parse in Processing can read it again. The import DataSet
        /// travels as the context Tag to whatever format handler processes the package.
        /// </summary>
        private static XmlProcessingResult ProcessingAttachments(ConnectionSettings connectionSettings, DataSet ds,
                                                                 int link, SessionLogger logger, string content)
        {
            var processingContext = new XmlProcessingContext
                                    {
                                        Link = link.ToString(CultureInfo.InvariantCulture),
                                        СonnectionSettings = connectionSettings,
                                        Logger = logger,
                                        Tag = ds
                                    };

            var doc = new XmlDocumentProcessing(content, processingContext);

            // The package text is processed as a separate XML document with its own context, not
            // as part of the current element.
            return doc.Processing();
        }

        /// <summary>
        /// Returns archive file name to file text for the XML entries only. No attachments gives an
        /// empty dictionary. Only the first attachment is opened, and its data is treated as an
        /// archive.
        /// </summary>
        private static Dictionary<string, string> GetAttachmentDocuments(ConnectionSettings connectionSettings, int link)
        {
            var attachments = new Dictionary<string, string>();

            var transport = new Smev3Transport(connectionSettings);
            var attachmentCollection = transport.GetAttachments(link);
            if (attachmentCollection.Count == 0)
            {
                return attachments;
            }
            // RunClassConstructor makes the static constructor of SevenZipArchiver run now, before
            // the extractor below is created. It does nothing if that constructor has already run.
            var archiverType = typeof(SevenZipArchiver);
            RuntimeHelpers.RunClassConstructor(archiverType.TypeHandle);

            // The archive is read from memory, so no temporary file is written for the attachment
            // bytes.
            using (var msZip = new MemoryStream(attachmentCollection[0].Data))
            {
                using (var zip = new SevenZipExtractor(msZip))
                {
                    foreach (var fileName in zip.ArchiveFileNames)
                    {
                        // Path.GetExtension returns the extension with its dot, and the comparison
                        // is case-sensitive. For example, "form.xml" is kept, while "form.XML" and
                        // "scan.pdf" are skipped.
                        if (Path.GetExtension(fileName) != ".xml")
                        {
                            continue;
                        }

                        using (var ms = new MemoryStream())
                        {
                            zip.ExtractFile(fileName, ms);

                            // Extraction leaves the stream positioned at its end. Without the
                            // rewind, ReadToEnd would return an empty string.
                            ms.Position = 0;
                            // StreamReader defaults to UTF-8 and also honours a byte order mark if
                            // the extracted file has one.
                            using (var sr = new StreamReader(ms))
                            {
                                var content = sr.ReadToEnd();
                                // Dictionary.Add throws ArgumentException if two archive entries
                                // have the same name.
                                attachments.Add(fileName, content);
                            }
                        }
                    }
                }
            }

            return attachments;
        }
        #endregion

        #region Отправка ответа

        /// <summary>
        /// Serializes the reply and stores it as the outgoing response for the incoming link. Every
        /// branch that answers the portal goes through here.
        /// </summary>
        private static void SendFormDataResponse(ConnectionSettings connectionSettings, int linkIn,
                                                 HubAdvertising_v3_1_3.FormDataResponseType getObjectsResponseType)
        {
            // UTF8Encoding(false) writes the XML text without a byte order mark.
            var xmlContent = Serializer.SerializeToXmlString(getObjectsResponseType, new UTF8Encoding(false));
            var smv3Transport = new Smev3Transport(connectionSettings);
            smv3Transport.OutputResponseSave(linkIn, xmlContent, true);
        }

        #endregion

        #region Утилиты

        /// <summary>
        /// Reads the named column through GetCellValue, with both index arguments 0, and converts
        /// it with To&lt;string&gt;. Every single-row value in this class is read this way.
        /// </summary>
        private static string GetCellValueString00(DataSet dataSet, string columnName)
        {
            return dataSet.GetCellValue(0, 0, columnName).To<string>();
        }

        /// <summary>
        /// Проверяет входит ли текущий компонент в пространство имен
        /// </summary>
        /// <param name="element">проверяемый компонент</param>
        /// <returns>Результат проверки</returns>
        public static bool IsHubAdvertising_v3_1_3(XmlElement element)
        {
            // Both the local name and the namespace URI must match exactly; the prefix is ignored.
            // For example, an element written as x:FormData, with x bound to the 3.1.3 advertising
            // namespace, matches. A FormData element in another version's namespace does not.
            return element.LocalName == "FormData" &&
                   element.NamespaceURI == "http://epgu.gosuslugi.ru/hub/advertising/3.1.3";
        }

        #endregion

    }
}
