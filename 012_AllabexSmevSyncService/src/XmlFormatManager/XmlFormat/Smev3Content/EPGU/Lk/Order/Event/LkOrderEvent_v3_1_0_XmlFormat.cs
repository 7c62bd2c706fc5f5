/*
 * Handles the response to an event sent to the EPGU personal account about an order, and accepts
 * three namespaces for the same eventServiceResponse element. Processing picks a branch by
 * namespace and records a matching info type. The SCVDEV and PROD branches deserialize the
 * response and save its code and message through a stored procedure, keyed by the processing
 * context's link. The 3.1.1 branch only records an info type.
 */
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.OrderRequest;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.XML.Data.XML.Smev3.EPGU.Lk.Order.Event.PROD;
using Allabex.SMU.XML.Data.XML.Smev3.EPGU.Lk.Order.Event.SCVDEV;
using Allabex.SMU.XML.Serialization;
using System.Xml;
using Allabex.Core.Data;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Lk.Order.Event {
	public class LkOrderEvent_v3_1_0_XmlFormat : Smev3XmlFormat {
		public LkOrderEvent_v3_1_0_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element) : base(documentProcessing, parentFormat, element) {
		}

		/// <summary>
		/// These cases are the same three namespaces that IsLkOrderEvent_v3_1_0 accepts; any other
		/// namespace yields FormatNotFound.
		/// </summary>
		public override XmlProcessingResult Processing() {
			switch (Element.NamespaceURI) {
                case "http://epgu.gosuslugi.ru/lk/order/event/SCVDEV/3.1.0":
					return ProcessingLkOrderEventSCVDEV_v3_1_0();

                case "http://epgu.gosuslugi.ru/lk/order/event/PROD/3.1.0":
					return ProcessingLkOrderEventPROD_v3_1_0();

                case "http://epgu.gosuslugi.ru/lk/order/event/3.1.1":
                    return ProcessingLkOrderEvent_v3_1_1();
			}
            return XmlProcessingResult.FormatNotFound;
		}

        /// <summary>
        /// Records the SendEventRequest_3_1_0 info type and saves no response data.
        /// </summary>
        private XmlProcessingResult ProcessingLkOrderEvent_v3_1_1() {
            Smev3InfoTypeSave(Smev3InfoType.SendEventRequest_3_1_0);

        return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// The SCVDEV and PROD branches differ only in the response class and the info type
        /// recorded.
        /// </summary>
        private XmlProcessingResult ProcessingLkOrderEventSCVDEV_v3_1_0() {
            Smev3InfoTypeSave(Smev3InfoType.LkOrderEventSCVDEV_v3_1_0);
            var response = Serializer.DeserializeFromXmlElement<LkOrderEventSCVDEV_v3_1_0.Response>(Element);
            ExecPguOrderLkEventRespSave(response.Code, response.Message);
            return XmlProcessingResult.Successful;
        }

        private XmlProcessingResult ProcessingLkOrderEventPROD_v3_1_0() {
			Smev3InfoTypeSave(Smev3InfoType.LkOrderEventPROD_v3_1_0);
			var response = Serializer.DeserializeFromXmlElement<LkOrderEventPROD_v3_1_0.Response>(Element);
			ExecPguOrderLkEventRespSave(response.Code, response.Message);
			return XmlProcessingResult.Successful;
		}

		/// <summary>
		/// The context link is parsed with int.Parse, so a non-numeric link throws FormatException
		/// before any database call.
		/// </summary>
		private void ExecPguOrderLkEventRespSave(long code, string message) {
			ExecPguOrderLkEventRespSave(DocumentProcessing.ProcessingContext.СonnectionSettings, int.Parse(DocumentProcessing.ProcessingContext.Link), code, message);
		}

		private static void ExecPguOrderLkEventRespSave(ConnectionSettings connectionSettings, int linkInResp, long code, string message) {
			using (var dbClient = new KsDbClient(connectionSettings)) {
				dbClient.AddParameter("LinkInResp", linkInResp);
				dbClient.AddParameter("Code", code);
				dbClient.AddParameter("Message", message);
				dbClient.ExecuteNonQuerySp("dbo.pgu_order_lk_event_resp_save");
			}
		}

		/// <summary>
		/// Matches on the local name eventServiceResponse plus one of the three namespaces that
		/// Processing dispatches on.
		/// </summary>
		public static bool IsLkOrderEvent_v3_1_0(XmlElement element) {
			return element.LocalName == "eventServiceResponse" && (
                element.NamespaceURI == "http://epgu.gosuslugi.ru/lk/order/event/SCVDEV/3.1.0" || 
                element.NamespaceURI == "http://epgu.gosuslugi.ru/lk/order/event/PROD/3.1.0" ||
                element.NamespaceURI == "http://epgu.gosuslugi.ru/lk/order/event/3.1.1");
		}
	}
}
