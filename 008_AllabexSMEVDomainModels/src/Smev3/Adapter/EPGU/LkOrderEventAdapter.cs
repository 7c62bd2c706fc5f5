/*
 * Builds the outgoing SMEV 3 order-event request from the first row of the outgoing DataSet, and
 * sets the event date on the source document before the request data is gathered.
 * GetRequestDataAsync first reopens the document through an edit model, writes the current time
 * into event_date and saves it. It goes on to the base data loading only if the output has no
 * errors afterwards; a failed save adds its message to the protocol. GetRequestXmlAsync maps the
 * row to the v3.1.1 request, choosing the environment and the event kind (text or status message)
 * from integer codes, and pairs the result with that schema. The v3.1.0 builders instead choose
 * between separate test and production schemas by env_type.
 */
using System.Data;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Documents;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Utils.Extensions;
using Allabex.SMEV.Utils.Exceptions;
using Allabex.SMEV.Utils.Extensions.Data;
using Allabex.SMEV.XML.XML;
using ConvertExtension = Allabex.SMEV.Utils.Extensions.ConvertExtension;
using V1 = Allabex.SMEV.XML.Data.XML.Smev3.EPGU.LkOrderEvent.LkOrderEvent_v3_1_1;
using V0 = Allabex.SMEV.XML.Data.XML.Smev3.EPGU.LkOrderEvent;

namespace Allabex.SMEV.DomainModels.Smev3.Adapter.EPGU
{
	public class LkOrderEventAdapter : Smev3Adapter
	{
		/// <summary>
		/// Supplies the document edit model used to set and save the event date.
		/// </summary>
		private readonly ModelProvider<DocumentEditModel> m_documentEditModelProvider;
		
		public LkOrderEventAdapter(Smev3AdapterDeps deps,
			ModelProvider<DocumentEditModel> documentEditModelProvider) : base(deps)
		{
			m_documentEditModelProvider = documentEditModelProvider;
		}

		/// <summary>
		/// Always builds the v3.1.1 request; the work is synchronous, so it is returned as an
		/// already completed task.
		/// </summary>
		protected override Task<XmlValidate> GetRequestXmlAsync(Smev3OutData outData,
			CancellationToken cancellationToken)
		{
			return Task.FromResult(GetRequestXml_v3_1_1(outData));
		}
		private static XmlValidate GetRequestXml_v3_1_1(Smev3OutData outData)
		{
			// Pairs the request object with the v3.1.1 schema so the XmlValidate result can be
			// checked against it.
			return new(GetEventServiceRequest(outData.Data), V1.XSD);
		}

		private static V1.EventServiceRequestType GetEventServiceRequest(DataSet data)
		{
			// The environment is resolved first, so an unknown env_type code throws before any
			// other column is read.
			var envType = GetEnvType(data);
		 	var request = new V1.EventServiceRequestType()
			{
				OrderId = data.GetCellValue(0, 0, "order_id").To<long>(),
				EventComment = data.GetCellValue(0, 0, "comment").To<string>(),
				EventAuthor = data.GetCellValue(0, 0, "author").To<string>(),
				Env = envType,
			};
			
			// A null event_date leaves EventDate at its default instead of setting it.
			var eventDate = data.GetCellValue(0, 0, "event_date").To<DateTime?>();
			if (eventDate != null)
			{
				request.EventDate = eventDate.Value;
			}
			// Must run after the initializer, because a text message overwrites the EventComment
			// set there.
			FillEventData(data, request);
			
			return request;
		}

		private static V1.EnvType GetEnvType(DataSet data)
		{
			// Example: env_type 1 gives PRODUCTION and 2 gives SUPPORT, while 3 throws
			// UnexpectedValueException carrying 3.
			var envType = data.GetCellValue(0, 0, "env_type").To<int>();
			return envType switch
			{
				1 => V1.EnvType.PRODUCTION,
				2 => V1.EnvType.SUPPORT,
				_ => throw new UnexpectedValueException(envType)
			};
		}

		private static void FillEventData(DataSet data, V1.EventServiceRequestType request)
		{
			request.Event = new V1.EventType();
			// Type 1 builds a text-message event and type 2 a status event; any other code throws
			// NotSupportedException.
			var type = data.GetCellValue(0, 0, "type").To<int>();
			switch (type)
			{
				case 1:// TextMessage
					request.Event.Item = new V1.TextMessageEventType();
					// For text messages the text_message column replaces the comment read from the
					// comment column.
					request.EventComment = data.GetCellValue(0, 0, "text_message").To<string>();
					break;
				case 2://StatusMessage
					var statusEvent = new V1.OrderStatusEventType()
					{
						CancelAllowed = data.GetCellValue(0, 0, "status_cancel_allowed").To<bool>(),
						SendMessageAllowed = data.GetCellValue(0, 0, "status_send_message_allowed").To<bool>(),
						StatusCode = new V1.StatusCodeType(),
					};
					// status_code_type picks which column fills StatusCode.Item. Code 1 uses the
					// string status_org_code, and code 2 uses status_tech_code converted to short;
					// for example, status_code_type 2 with status_tech_code 5 gives an Item of 5
					// as a short.
					var statusCodeType = data.GetCellValue(0, 0, "status_code_type").To<int>();
					switch (statusCodeType)
					{
						case 1://Строковый код
							statusEvent.StatusCode.Item = data.GetCellValue(0, 0, "status_org_code").To<string>();
							break;
						case 2://Техническое значение
							statusEvent.StatusCode.Item = data.GetCellValue(0, 0, "status_tech_code").To<short>();
							break;
						default:
							throw new NotSupportedException();
					}
					request.Event.Item = statusEvent;
					break;
				default:
					throw new NotSupportedException();
			}
		}

		private static XmlValidate GetRequestXml_v3_1_0(Smev3OutData outData)
		{
			// In v3.1.0, env_type 1 selects the SCVDEV test schema and 2 the production schema;
			// any other value throws.
			var envType = outData.Data.GetCellValue(0, 0, "env_type").To<int>();
			return envType switch
			{
				1 => GetRequestXmlTest(outData),
				2 => GetRequestXmlProd(outData),
				_ => throw new UnexpectedValueException(envType)
			};
		}
		private static XmlValidate GetRequestXmlTest(Smev3OutData outData)
		{
			return new(GetTestEventObject(outData.Data), V0.SCVDEV.LkOrderEventSCVDEV_v3_1_0.XSD);
		}

		private static V0.SCVDEV.LkOrderEventSCVDEV_v3_1_0.EventObject
			GetTestEventObject(DataSet data)
		{
			var request = new V0.SCVDEV.LkOrderEventSCVDEV_v3_1_0.EventObject()
			{
				OrderId = data.GetCellValue(0, 0, "order_id").To<long>(),
				EventComment = data.GetCellValue(0, 0, "comment").To<string>(),
				EventAuthor = data.GetCellValue(0, 0, "author").To<string>(),
				Event = new V0.SCVDEV.LkOrderEventSCVDEV_v3_1_0.EventObjectEvent(),
			};
			var eventDate = data.GetCellValue(0, 0, "event_date").To<DateTime?>();
			if (eventDate != null)
			{
				request.EventDate = eventDate.Value;
			}
			// This follows the same type dispatch as v3.1.1, except that the technical status code
			// is converted to long.
			var type = data.GetCellValue(0, 0, "type").To<int>();
			switch (type)
			{
				case 1:// TextMessage
					request.Event.Item = new V0.SCVDEV.LkOrderEventSCVDEV_v3_1_0.TextMessageEvent();
					request.EventComment = data.GetCellValue(0, 0, "text_message").To<string>();
					break;
				case 2://StatusMessage
					var statusEvent = new V0.SCVDEV.LkOrderEventSCVDEV_v3_1_0.OrderStatusEvent()
					{
						CancelAllowed = data.GetCellValue(0, 0, "status_cancel_allowed").To<bool>(),
						SendMessageAllowed = data.GetCellValue(0, 0, "status_send_message_allowed").To<bool>(),
						StatusCode = new V0.SCVDEV.LkOrderEventSCVDEV_v3_1_0.StatusCode(),
					};
					var statusCodeType = data.GetCellValue(0, 0, "status_code_type").To<int>();
					switch (statusCodeType)
					{
						case 1://Строковый код
							statusEvent.StatusCode.Item = data.GetCellValue(0, 0, "status_org_code").To<string>();
							break;
						case 2://Техническое значение
							// Stored as long here, unlike the short used in the v3.1.1 request.
							statusEvent.StatusCode.Item = data.GetCellValue(0, 0, "status_tech_code").To<long>();
							break;
						default:
							throw new NotSupportedException();
					}
					request.Event.Item = statusEvent;
					break;
				default:
					throw new NotSupportedException();
			}
			return request;
		}

		private static XmlValidate GetRequestXmlProd(Smev3OutData outData)
		{
			return new(GetProdEventObject(outData.Data), V0.PROD.LkOrderEventPROD_v3_1_0.XSD);
		}

		private static V0.PROD.LkOrderEventPROD_v3_1_0.EventObject
			GetProdEventObject(DataSet data)
		{
			var request = new V0.PROD.LkOrderEventPROD_v3_1_0.EventObject()
			{
				OrderId = data.GetCellValue(0, 0, "order_id").To<long>(),
				EventComment = data.GetCellValue(0, 0, "comment").To<string>(),
				EventAuthor = data.GetCellValue(0, 0, "author").To<string>(),
				Event = new V0.PROD.LkOrderEventPROD_v3_1_0.EventObjectEvent(),
			};
			var eventDate = data.GetCellValue(0, 0, "event_date").To<DateTime?>();
			if (eventDate != null)
			{
				request.EventDate = eventDate.Value;
			}
			var type = data.GetCellValue(0, 0, "type").To<int>();
			switch (type)
			{
				case 1:// TextMessage
					request.Event.Item = new V0.PROD.LkOrderEventPROD_v3_1_0.TextMessageEvent();
					request.EventComment = data.GetCellValue(0, 0, "text_message").To<string>();
					break;
				case 2://StatusMessage
					var statusEvent = new V0.PROD.LkOrderEventPROD_v3_1_0.OrderStatusEvent()
					{
						CancelAllowed = data.GetCellValue(0, 0, "status_cancel_allowed").To<bool>(),
						SendMessageAllowed = data.GetCellValue(0, 0, "status_send_message_allowed").To<bool>(),
						StatusCode = new V0.PROD.LkOrderEventPROD_v3_1_0.OrderStatusEventStatusCode(),
					};
					var statusCodeType = data.GetCellValue(0, 0, "status_code_type").To<int>();
					switch (statusCodeType)
					{
						case 1://Строковый код
							statusEvent.StatusCode.Item = data.GetCellValue(0, 0, "status_org_code").To<string>();
							break;
						case 2://Техническое значение
							statusEvent.StatusCode.Item = data.GetCellValue(0, 0, "status_tech_code").To<long>();
							break;
					}
					request.Event.Item = statusEvent;
					break;
			}
			return request;
		}
		#region Методы для установки даты события
		/// <summary>
		/// The event date is saved before the base class gathers request data, so that data can
		/// pick up the new date; if the save step leaves errors, data gathering is skipped.
		/// </summary>
		protected override async Task GetRequestDataAsync(Smev3OutData outData, CancellationToken cancellationToken)
		{
			await UpdateEventDateAsync(outData, cancellationToken).ConfigureAwait(false);
			if (outData.HasErrors) return;
			
			await base.GetRequestDataAsync(outData, cancellationToken).ConfigureAwait(false);
		}

		private async Task UpdateEventDateAsync(Smev3OutData outData, CancellationToken ct)
		{
			// A non-empty string means the save reported a failure; it is recorded as a protocol
			// error instead of being thrown.
			var error = await UpdateEventDateAsync(outData.DataSource, outData.ObjCode, outData.Link, ct);
			if (!string.IsNullOrEmpty(error))
			{
				outData.Protocol.Errors.Add(error);
			}
		}

		private async Task<string?> UpdateEventDateAsync(DataSource dataSource, string objCode, string link, CancellationToken ct)
		{
			// Locates the document by object code and link; the flags set below bypass caching and
			// the access filter for this load.
			var identifier = new DocumentEditIdentifier(objCode, link);
			identifier.NoCache = true;
			identifier.FilterData.NoCheckAccess = true;
			
			// Resolves the "EDIT" model for this document, then loads its current data.
			var editModel = m_documentEditModelProvider.ResolveModel(dataSource, "EDIT", identifier);
			var editOutcome = await editModel.GetDataAsync(ct: ct).ConfigureAwait(false);
			
			// Changes the loaded outcome in place; the change only reaches storage through the
			// following SaveDocumentAsync.
			UpdateEventDateAsync(editOutcome);
			
			var editResult = await editModel.SaveDocumentAsync(ct: ct).ConfigureAwait(false);
			// Results 0 and 1 count as success and return null; any other value, such as 2,
			// returns the save's HtmlCode as the error text.
			if (editResult.Result is not 1 and not 0)
			{
				return editResult.HtmlCode;
			}

			return null;
		}

		private static void UpdateEventDateAsync(DocumentEditOutcome editOutcome)
		{
			// Writes the local current time into the first row of the first table, which is
			// assumed to exist.
			editOutcome.Data.Tables[0].Rows[0]["event_date"] = DateTime.Now;
		}
		#endregion
	}
}
