/*
 * Base class for EPGU formats, with shared database and messaging helpers. Two stored-procedure
 * wrappers cancel an order or attach a text message to it; they read an integer output parameter
 * and log an error when the order is not found. A second path builds a status event for an order:
 * it creates a PGU_ORDER_LK_EVENT_REQ_STATUS document through the edit model, fills its first data
 * row from a dictionary, saves it, and then sends the saved document's link through the SMEV3
 * adapter. Creation must succeed before sending, because a failed save throws.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Models;
using Allabex.Meta.DomainControllers.Models;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.OrderRequest;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainControllers.Smev3;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Extensions;
using Allabex.SMU.DomainObjects.WS;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.WS.Helpers.Smev3;
using Allabex.SMU.XML.Data.XML.Smev3.EPGU.Pgu;
using Allabex.SMU.XML.Serialization;
using Allabex.SMU.XML.Validation.Error;
using Allabex.SMU.XML.Wrapper;
using Allabex.SMU.XML.WS.Provider;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU {
    public abstract class PguXmlFormat : Smev3XmlFormat {
	    protected PguXmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) : base(documentProcessing, parentFormat, element) {
	    }

        /// <summary>
        /// long.Parse throws on an empty or non-numeric order id, so the procedure never runs for
        /// such input.
        /// </summary>
        protected static bool ExecCancelRequestProc(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq, string orderId, string reason) {
            var id = long.Parse(orderId);
            return ExecCancelRequestProc(logger, connectionSettings, linkInReq, id, reason);
        }

        /// <summary>
        /// The procedure reports through the Result output parameter: 0 means success. Any other
        /// value logs the order id and returns false, for example a result of 1 with order 42 logs
        /// the not-found message for 42.
        /// </summary>
        protected static bool ExecCancelRequestProc(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq, long orderId, string reason) {
            using (var dbClient = new KsDbClient(connectionSettings)) {
                dbClient.AddParameter("LinkInReq", linkInReq);
                dbClient.AddParameter("OrderId", orderId);
                dbClient.AddParameter("Reason", reason);
                var queryResult = 0;
                var parameter = dbClient.AddParameter("Result", queryResult, System.Data.ParameterDirection.Output);
                dbClient.ExecuteNonQuerySp("dbo.pgu_order_cancel");
                // The output value is read only after execution and is cast straight to int.
                queryResult = (int) parameter.Value;
                if (queryResult == 0) return true;
                logger.Error("Не найдена заявка с OrderId = " + orderId);
                return false;
            }
        }

        /// <summary>
        /// Same parsing rule as the cancel overload: a bad order id throws before any database
        /// work.
        /// </summary>
        protected static bool ExecTextRequestProc(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq, string orderId, string text) {
            var id = long.Parse(orderId);
            return ExecTextRequestProc(logger, connectionSettings, linkInReq, id, text);
        }

        /// <summary>
        /// Follows the same Result convention as ExecCancelRequestProc, but calls the message
        /// procedure and passes Text instead of Reason.
        /// </summary>
        protected static bool ExecTextRequestProc(SessionLogger logger, ConnectionSettings connectionSettings, int linkInReq, long orderId, string text) {
            using (var dbClient = new KsDbClient(connectionSettings)) {
                dbClient.AddParameter("LinkInReq", linkInReq);
                dbClient.AddParameter("OrderId", orderId);
                dbClient.AddParameter("Text", text);
                var queryResult = 0;
                var parameter = dbClient.AddParameter("Result", queryResult, System.Data.ParameterDirection.Output);
                dbClient.ExecuteNonQuerySp("dbo.pgu_order_message");
                queryResult = (int) parameter.Value;
                if (queryResult == 0) return true;
                logger.Error("Не найдена заявка с OrderId = " + orderId);
                return false;
            }
        }

        /// <summary>
        /// The dictionary keys are column names in the event document's data row, and every key
        /// must exist there. The event date is the local DateTime.Now, not UTC.
        /// </summary>
        protected static void LkOrderEventCreateAndSend(DataSource dataSource, int linkOrder, long techCode, bool cancelAllowed, bool sendMessageAllowed) {
            var eventData = new Dictionary<string, object> {
                {"type", 2},
                { "event_date", DateTime.Now},
                { "status_code_type", 2},
                { "status_tech_code", techCode},
                { "status_cancel_allowed", cancelAllowed},
                { "status_send_message_allowed", sendMessageAllowed}
            };
            LkOrderEventCreateAndSend(dataSource, linkOrder, eventData);
        }

        /// <summary>
        /// The value passed on to the send step is the link of the newly saved event document, not
        /// the order link.
        /// </summary>
        private static void LkOrderEventCreateAndSend(DataSource dataSource, int linkOrder, Dictionary<string, object> eventData) {
            var linkOrderEvent = LkOrderEventCreate(dataSource, linkOrder, eventData);
            LkOrderEventSend(dataSource, linkOrderEvent);
        }

        /// <summary>
        /// The link is formatted with the invariant culture, so the key sent to the adapter has no
        /// culture-specific characters.
        /// </summary>
        private static void LkOrderEventSend(DataSource dataSource, int linkOrder) {
            var keysRequest = new List<string> {linkOrder.ToString(System.Globalization.CultureInfo.InvariantCulture)};
            Smev3AdapterManager.SendRequest(null, dataSource, "PGU_ORDER_LK_EVENT_REQ_STATUS", keysRequest, null);
        }

        /// <summary>
        /// Builds an edit identifier for PGU_ORDER_LK_EVENT_REQ_STATUS with key "-1" and with the
        /// order link and type set as parameters. It saves the filled document and returns the
        /// saved link; if DataUtils.IsNewLink still reports that link as new, it throws.
        /// </summary>
        private static int LkOrderEventCreate(DataSource dataSource, int linkOrder, Dictionary<string, object> eventData) {
            using (var documentModel = ModelProvider.ResolveModel<DocumentEditModel>(dataSource, "EDIT")) {
                var identifier = new Meta.DomainObjects.OutcomeIdentifiers.DocumentEditIdentifier("PGU_ORDER_LK_EVENT_REQ_STATUS", "-1");
                identifier.SetObjParam("@LinkOrder", linkOrder);
                identifier.SetObjParam("@Type", 2);
                Meta.Views.Objects.DocumentEditOutcomeInfo documentOutcomeInfo = null;
                try {
                    documentOutcomeInfo = (Meta.Views.Objects.DocumentEditOutcomeInfo)documentModel.GetOutcomeInfo(identifier);
                    LkOrderEventFillData(documentOutcomeInfo, eventData);
                    var link = documentModel.SaveDocument(null, documentOutcomeInfo).Link;
                    if (DataUtils.IsNewLink(link))
                        throw new Exception("Не удалось сохранить исходящий статус сообщения.");
                    return link;
                } finally {
                    if (documentOutcomeInfo != null)
                        documentModel.RemoveFromOutcomes(documentOutcomeInfo);
                }
            }
        }

        /// <summary>
        /// Only the first row of the first table is written. A key with no matching column makes
        /// the DataRow indexer throw.
        /// </summary>
        private static void LkOrderEventFillData(Meta.Views.Objects.DocumentEditOutcomeInfo outcomeInfo, Dictionary<string, object> eventData) {
            var dataRow = outcomeInfo.Data().Tables[0].Rows[0];
            foreach (var item in eventData)
                dataRow[item.Key] = item.Value;
        }
    }
}
