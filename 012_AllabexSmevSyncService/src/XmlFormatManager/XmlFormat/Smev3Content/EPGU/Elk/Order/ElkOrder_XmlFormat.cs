/*
 * Turns an ElkOrderResponse message of namespace 3.1.0 or 3.2.0 into database rows. Processing
 * picks the version by namespace, records the info type and deserializes the element into the
 * matching generated type. Through the shared IElkOrderResponseType interface it then fills a
 * two-table DataSet: one header row for the response and one row per returned order, both keyed by
 * the numeric link from the processing context. The DataSet is complete before any database call,
 * so an exception while filling it leaves nothing saved. Saving creates the tables as temp tables
 * and then runs a stored procedure on the same client.
 */
using System;
using System.Data;
using System.Xml;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.XML.Data.XML.Smev3.EPGU.Elk.Order.ElkOrder;
using ElkOrder_v3_1_0 = Allabex.SMU.XML.Data.XML.Smev3.EPGU.Elk.Order.ElkOrder_v3_1_0;
using ElkOrder_v3_2_0 = Allabex.SMU.XML.Data.XML.Smev3.EPGU.Elk.Order.ElkOrder_v3_2_0;
using Allabex.SMU.XML.Serialization;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Elk.Order
{
	public class ElkOrder_XmlFormat : Smev3XmlFormat
	{
		/// <summary>
		/// The leading '#' marks SQL Server local temp tables, which are visible only to the
		/// connection that created them. This is why creating them and calling the procedure share
		/// one client in SaveElkOrderResponseData.
		/// </summary>
		private const string TABLE_ELK_ORDER_RESPONSE = "#elk_order_response";
		private const string TABLE_ELK_ORDER_RESPONSE_ORDERS = "#elk_order_response_orders";

		public ElkOrder_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
			: base(documentProcessing, parentFormat, element)
		{
		}

		public static bool IsElkOrder(XmlElement element)
		{
			// Matches on local name and namespace URI only, so the prefix used in the document
			// does not matter.
			return (element.LocalName == "ElkOrderResponse")
				&& (element.NamespaceURI == "http://epgu.gosuslugi.ru/elk/order/3.1.0"
				|| element.NamespaceURI == "http://epgu.gosuslugi.ru/elk/order/3.2.0");
		}

		public override XmlProcessingResult Processing()
		{
			switch (Element.NamespaceURI)
			{
				case "http://epgu.gosuslugi.ru/elk/order/3.1.0":
					return ProcessingElkOrder_v3_1_0();

				case "http://epgu.gosuslugi.ru/elk/order/3.2.0":
					return ProcessingElkOrder_v3_2_0();

				default:
					return XmlProcessingResult.FormatNotFound;
			}
		}

		private XmlProcessingResult ProcessingElkOrder_v3_1_0()
		{
			Smev3InfoTypeSave(Smev3InfoType.ElkOrder_v_3_1_0);

			var elkOrderResponse = Serializer.DeserializeFromXmlElement<ElkOrder_v3_1_0.ElkOrderResponseType>(Element);
			ElkOrderResponseProcessing(elkOrderResponse);

			return XmlProcessingResult.Successful;
		}

		private XmlProcessingResult ProcessingElkOrder_v3_2_0()
		{
			Smev3InfoTypeSave(Smev3InfoType.ElkOrder_v_3_2_0);

			var elkOrderResponse = Serializer.DeserializeFromXmlElement<ElkOrder_v3_2_0.ElkOrderResponseType>(Element);

			// Only version 3.2.0 filters test responses, and a 3.1.0 response is always saved. A
			// test response still records its info type and returns Successful; only the save is
			// skipped.
			if (!IsTestElkOrderResponse(elkOrderResponse))
			{
				ElkOrderResponseProcessing(elkOrderResponse);
			}

			return XmlProcessingResult.Successful;
		}

		private static bool IsTestElkOrderResponse(IElkOrderResponseType response)
		{
			// Item is cast without a type check. For example, ResultCode 0 with Message "test ok"
			// counts as a test, while ResultCode 0 with any other message does not. A null Message
			// makes Equals return false.
			var res = (IResponseType) response.Item;
			return res.ResultCode == 0 && "TEST OK".Equals(res.Message, StringComparison.OrdinalIgnoreCase);
		}

		private void ElkOrderResponseProcessing(IElkOrderResponseType response)
		{
			// int.Parse throws FormatException when the context link is not an integer, before any
			// row is built.
			DataSet data = GetElkOrderResponseData(int.Parse(DocumentProcessing.ProcessingContext.Link), response);
			SaveElkOrderResponseData(DocumentProcessing.ProcessingContext.СonnectionSettings, data);
		}

		private static void SaveElkOrderResponseData(ConnectionSettings connectionSettings, DataSet data)
		{
			using (var dbClient = new KsDbClient(connectionSettings))
			{
				// The temp tables must exist before the procedure runs on this same client.
				dbClient.CreateTempTable(data);
				dbClient.ExecuteNonQuerySp("dbo.EPGU_ELK_ORDER_RESP_SAVE");
			}
		}

		private static DataSet GetElkOrderResponseData(int linkInResp, IElkOrderResponseType response)
		{
			DataSet data = CreateDataSet();

			DataRow row = NewRow(data, TABLE_ELK_ORDER_RESPONSE);
			row["link_in_resp"] = linkInResp;

			var ordersResponse = (IResponseType) response.Item;
			row["result_code"] = ordersResponse.ResultCode;
			row["message"] = ordersResponse.Message;
			// Filled from GetResponseType as 1, 2, 3 or 0, into a column declared as byte.
			row["type"] = GetResponseType(ordersResponse);

			FillOrdersResponse(linkInResp, data, ordersResponse);

			return data;
		}

		/// <summary>
		/// Checks run in order, so a response implementing several of these interfaces takes the
		/// first match; for example, one implementing both create and update yields 1.
		/// </summary>
		private static int GetResponseType(IResponseType responseType)
		{
			if (responseType is IResponseCreateType)
			{
				return 1;
			}
			else if (responseType is IResponseUpdateType)
			{
				return 2;
			}
			else if (responseType is IResponseDeleteType)
			{
				return 3;
			}
			else
			{
				return 0;
			}
		}

		private static void FillOrdersResponse(int linkInResp, DataSet data, IResponseType ordersResponse)
		{
			// A null or empty orders list leaves the orders table without rows, but the header row
			// is still saved.
			if (ordersResponse?.OrdersList == null || ordersResponse.OrdersList.Count == 0)
			{
				return;
			}

			foreach (var order in ordersResponse.OrdersList)
			{
				FillOrderRow(linkInResp, data, order);
			}
		}

		private static void FillOrderRow(int linkInResp, DataSet data, IResponseOrderType order)
		{
			// A null entry throws and aborts the whole response, and nothing is saved because the
			// save comes later.
			if (order == null)
			{
				throw new ArgumentNullException(nameof(order));
			}

			DataRow row = NewRow(data, TABLE_ELK_ORDER_RESPONSE_ORDERS);
			// link_up repeats the header's link_in_resp value, which ties each order row to its
			// response.
			row["link_up"] = linkInResp;
			row["elk_order_number"] = order.ElkOrderNumber;
			row["order_number"] = order.OrderNumber;
			row["status_code"] = order.StatusCode;
			row["message"] = order.Message;
		}

		private static DataTable CreateResponseTable() =>
			new DataTable(TABLE_ELK_ORDER_RESPONSE)
				{Columns = {
					{"link_in_resp", typeof(int)},
					{"type", typeof(byte)},
					{"result_code", typeof(int)},
					{"message", typeof(string)}
				}
		};

		/// <summary>
		/// The row setters address columns by these names, so renaming a column here needs the same
		/// change in FillOrderRow or GetElkOrderResponseData.
		/// </summary>
		private static DataTable CreateResponseOrdersTable() =>
			new DataTable(TABLE_ELK_ORDER_RESPONSE_ORDERS)
				{Columns = {
					{"link", typeof(int)},
					{"link_up", typeof(int)},
					{"elk_order_number", typeof(long)},
					{"order_number", typeof(string)},
					{"status_code", typeof(int) },
					{"message", typeof(string)}
				}
		};

		/// <summary>
		/// Both tables go into one DataSet so that CreateTempTable receives them together.
		/// </summary>
		private static DataSet CreateDataSet()
		{
			return new DataSet { Tables = { CreateResponseTable(), CreateResponseOrdersTable() } };
		}
	}
}
