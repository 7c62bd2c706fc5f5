/*
 * Handles an incoming electronic-queue hub request of one XML schema version. Processing records
 * the info type, deserializes the element into HubEqueueServiceRequestType and dispatches on the
 * runtime type of its Item to one of four handlers: booking, cancelling, booking status and slot
 * lookup. Each handler first checks whether EsiaId equals a fixed literal and, if so, replies with
 * a canned response taken from an embedded resource without touching the database. Otherwise it
 * calls a stored procedure through a KsDbClient built from the connection settings, maps the
 * result into a response object and sends it through SendHubEqueueServiceResponse. The static
 * IsHubEqueue_v3_1_0 lets callers choose this format by the element's name and namespace.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Data;
using Allabex.SMU.DomainObjects;

using Allabex.SMU.DomainObjects.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.XML.Data.Resources.SMEV_3_REF_MSG.EPGU.Hub.Equeue.v3_1_0;
using Allabex.SMU.XML.Data.XML.Smev3.EPGU.Hub.Equeue.HubEqueue_v3_1_0;
using Allabex.SMU.XML.Serialization;
using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;


namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Hub.Equeue
{
	// ReSharper disable once InconsistentNaming
	public class HubEqueue_v3_1_0_XmlFormat : Smev3XmlFormat
	{
		/// <summary>
		/// Passes the processing context, parent format and source element straight to the base;
		/// the class keeps no state of its own.
		/// </summary>
		public HubEqueue_v3_1_0_XmlFormat(
			XmlDocumentProcessing documentProcessing,
			IParentXmlFormat parentFormat,
System.Xml.XmlElement element) 
			: base(documentProcessing, parentFormat, element)
		{
		}

		/// <summary>
		/// Records the info type before deserializing, then hands the request on with the context's
		/// connection settings and link. int.Parse throws if the context's Link is not an integer
		/// string, and then nothing is dispatched and no response is sent.
		/// </summary>
		public override XmlProcessingResult Processing()
		{
			Smev3InfoTypeSave(Smev3InfoType.Общий);

			// Element is the request root, and the Item it carries decides which handler runs
			// below.
			var request = Element.DeserializeFromXmlElement<HubEqueueServiceRequestType>();
			return ProcessingHubEqueueServiceRequest(
				DocumentProcessing.ProcessingContext.СonnectionSettings,
				int.Parse(DocumentProcessing.ProcessingContext.Link), 
				request);
		}
		
		/// <summary>
		/// Tries the four Item types in turn with 'as' casts, and the first match returns that
		/// handler's result. An Item of any other type, or a null Item, falls through to Fail and
		/// no response is sent.
		/// </summary>
		private XmlProcessingResult ProcessingHubEqueueServiceRequest(
			ConnectionSettings connectionSettings, 
			int linkIn,
			HubEqueueServiceRequestType requestType)
		{
			var bookRequest = requestType.Item as bookRequest;

			// Запросы по бронированию слота времени
			if (bookRequest != null)
			{
				return ProcessingBookRequest(connectionSettings, linkIn, bookRequest);
			}

			// Запросы по отмене бронирования слота времени
			var cancelBookingRequest = requestType.Item as cancelBookingRequest;
			if (cancelBookingRequest != null)
			{
				return ProcessingCancelBookingRequest(connectionSettings, linkIn, cancelBookingRequest);
			}

			// Запросы по получению статуса бронирования слота времени
			var bookingStatusRequest = requestType.Item as getBookingStatusRequest;
			if (bookingStatusRequest != null)
			{
				return ProcessingGetBookingStatusRequest(connectionSettings, linkIn, bookingStatusRequest);
			}

			// Запросы по получению информации о доступных слотах времени
			var slotsRequest = requestType.Item as getSlotsRequest;
			if (slotsRequest != null)
			{
				return ProcessingGetSlotsRequest(connectionSettings, linkIn, slotsRequest);
			}

			return XmlProcessingResult.Fail;
		}

		/// <summary>
		/// string.Equals with a null argument returns false, so a request without EsiaId always
		/// takes the database path; the case-insensitive comparison makes no difference for a value
		/// made only of digits.
		/// </summary>
		private static bool IsTestGetSlotsRequest(getSlotsRequest request)
		{
			return "1234567890".Equals(request.EsiaId, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Deserializes the canned slot-list reply from the embedded reference message on every
		/// call; nothing is cached.
		/// </summary>
		private static HubEqueueServiceResponseType GetTestGetSlotsResponse()
		{
			return DeserializeFromEmbeddedResource<HubEqueueServiceResponseType>(
				HubEqueue_v3_1_0_RefMsg.Response3GetSlots);
		}

		private void SendTestGetSlotsResponse(ConnectionSettings connectionSettings, int linkIn)
		{
			var testGetSlotsResponse = GetTestGetSlotsResponse();

			SendHubEqueueServiceResponse(connectionSettings, linkIn, testGetSlotsResponse);
		}

		/// <summary>
		/// Either sends the canned reply for the fixed EsiaId, or runs three steps in order: build
		/// the table data, run the slot procedure, map its rows to slots. Both paths report
		/// Successful once the send returns, while exceptions from the database or the send
		/// propagate to the caller.
		/// </summary>
		private XmlProcessingResult ProcessingGetSlotsRequest(
			ConnectionSettings connectionSettings,
			int linkIn,
			getSlotsRequest request)
		{
			if (IsTestGetSlotsRequest(request))
			{
				SendTestGetSlotsResponse(connectionSettings, linkIn);
				return XmlProcessingResult.Successful;
			}

			var dataSet = GetSlotsRequestData(request);
			var resultDataSet = ExecGetSlotsProc(connectionSettings, dataSet);
			var response = GetSlotsResponse(resultDataSet);

			SendHubEqueueServiceResponse(connectionSettings, linkIn, response);
			return XmlProcessingResult.Successful;
		}

		/// <summary>
		/// Turns each of the request's two ID lists into a single-column table, one row per ID in
		/// list order. For OrganizationId [A, B] and ServiceId [S1], pgu_office gets rows A and B
		/// and pgu_service gets row S1; an empty list gives a table with its column but no rows.
		/// </summary>
		private static DataSet GetSlotsRequestData(getSlotsRequest request)
		{
			var officeOrgTable = new DataTable("pgu_office")
			                          	{
			                          		Columns = { { "OrganizationId", typeof(string) } }
			                          	};

			foreach (var orgId in request.OrganizationId)
			{
				var row = officeOrgTable.NewRow();
				// ReSharper disable once AssignNullToNotNullAttribute
				row["OrganizationId"] = orgId;
				officeOrgTable.Rows.Add(row);
			}

			var serviceTable = new DataTable("pgu_service")
			                   	{
			                   		Columns = { { "ServiceId", typeof(string) } }
			                   	};

			foreach (var serviceId in request.ServiceId)
			{
				var row = serviceTable.NewRow();
				// ReSharper disable once AssignNullToNotNullAttribute
				row["ServiceId"] = serviceId;
				serviceTable.Rows.Add(row);
			}

			// The DataTable names travel with the set into CreateTempTable, so renaming them
			// changes what that call receives.
			return new DataSet
			       	{
			       		Tables = { officeOrgTable, serviceTable }
			       	};
		}

		/// <summary>
		/// Both calls share one client instance, with CreateTempTable given the tables before
		/// dbo.pgu_get_slots is executed; the client is disposed after the result set is returned.
		/// </summary>
		private static DataSet ExecGetSlotsProc(ConnectionSettings connectionSettings, DataSet data)
		{
			using (var dbClient = new KsDbClient(connectionSettings))
			{
				dbClient.CreateTempTable(data);
				return dbClient.ExecuteDataSetSp("dbo.pgu_get_slots", 1);
			}
		}

		/// <summary>
		/// Maps every row of the first result table to one TimeSlotType, keeping row order, and
		/// zero rows give an empty Slots list rather than null. String columns go through ToString,
		/// so a DBNull becomes an empty string, while VisitTime is cast directly and must hold a
		/// DateTime.
		/// </summary>
		private static HubEqueueServiceResponseType GetSlotsResponse(DataSet dataSet)
		{
			var response = new getSlotsResponse
			               	{
			               		Slots = new List<TimeSlotType>()
			               	};

			foreach (var row in dataSet.Tables[0].Rows.Cast<DataRow>())
			{
				var timeSlot = new TimeSlotType
				               	{
				               		SlotId = row["SlotId"].ToString(),
				               		ServiceId = row["ServiceId"].ToString(),
				               		OrganizationId = row["OrganizationId"].ToString(),
				               		AreaId = row["AreaId"].ToString(),
				               		VisitTime = (DateTime)row["VisitTime"]
				               	};
				response.Slots.Add(timeSlot);
			}

			return new HubEqueueServiceResponseType {Item = response};
		}

		/// <summary>
		/// Same fixed-EsiaId check as for slot requests; a null EsiaId returns false.
		/// </summary>
		private static bool IsTestBookingStatusRequest(getBookingStatusRequest request)
        {
            return "1234567890".Equals(request.EsiaId, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Loads the canned booking-status reply from its embedded resource on every call.
        /// </summary>
        private static HubEqueueServiceResponseType GetTestBookingStatusResponse()
        {
            return DeserializeFromEmbeddedResource<HubEqueueServiceResponseType>(
                HubEqueue_v3_1_0_RefMsg.Response1GetBookingStatus);
        }

        private void SendTestBookingStatusResponse(ConnectionSettings connectionSettings, int linkIn)
        {
            var testBookingStatusResponse = GetTestBookingStatusResponse();

            SendHubEqueueServiceResponse(connectionSettings, linkIn, testBookingStatusResponse);
        }
		
        /// <summary>
        /// A match on the fixed EsiaId sends the canned reply and skips the procedure; otherwise
        /// the status is read from the database and mapped before sending. Successful is returned
        /// only after the send completes.
        /// </summary>
        private XmlProcessingResult ProcessingGetBookingStatusRequest(
			ConnectionSettings connectionSettings, 
			int linkIn, 
			getBookingStatusRequest request)
        {
            if (IsTestBookingStatusRequest(request))
            {
                SendTestBookingStatusResponse(connectionSettings, linkIn);
                return XmlProcessingResult.Successful;
            }

            var resultDataSet = ExecGetBookingStatusProc(connectionSettings, request);

            var response = GetBookingStatusResponse(request, resultDataSet);

            SendHubEqueueServiceResponse(connectionSettings, linkIn, response);
            return XmlProcessingResult.Successful;
        }

		/// <summary>
		/// Passes BookId and EsiaId as named parameters to dbo.pgu_book_status and returns the
		/// resulting data set.
		/// </summary>
		private static DataSet ExecGetBookingStatusProc(
			ConnectionSettings connectionSettings, 
			getBookingStatusRequest request)
		{
			using (var dbClient = new KsDbClient(connectionSettings))
			{
				dbClient.AddParameter("BookId", request.BookId);
				dbClient.AddParameter("EsiaId", request.EsiaId);
				return dbClient.ExecuteDataSetSp("dbo.pgu_book_status", 1);
			}
		}

		/// <summary>
		/// Reads only the first row of the first table, so the procedure's result must contain at
		/// least one row or the indexer throws. BookId and EsiaId echo the request, while status
		/// and slot fields come from that row; VisitTime needs a DateTime value, and other columns
		/// become strings, with DBNull giving an empty string.
		/// </summary>
		private static HubEqueueServiceResponseType GetBookingStatusResponse(getBookingStatusRequest request, DataSet data)
		{
			var dataRow = data.Tables[0].Rows[0];
			var response = new getBookingStatusResponse
			{
				BookId = request.BookId,
				EsiaId = request.EsiaId,
				Status = new StatusType
				                     	{
											StatusCode = dataRow["StatusCode"].ToString(),
											StatusMessage = dataRow["StatusMessage"].ToString()
				                     	},
				TimeSlot = new TimeSlotType
				           	{
				           		SlotId = dataRow["SlotId"].ToString(),
				           		ServiceId = dataRow["ServiceId"].ToString(),
				           		OrganizationId = dataRow["OrganizationId"].ToString(),
				           		AreaId = dataRow["AreaId"].ToString(),
				           		VisitTime = (DateTime)dataRow["VisitTime"],
				           	}
			};
			return new HubEqueueServiceResponseType { Item = response };
		}

		/// <summary>
		/// Same fixed-EsiaId check as for the other request kinds.
		/// </summary>
		private static bool IsTestCancelBookingRequest(cancelBookingRequest request)
        {
            return "1234567890".Equals(request.EsiaId, StringComparison.InvariantCultureIgnoreCase);
        }

        private static HubEqueueServiceResponseType GetTestCancelBookingResponse()
        {
            // Loads the canned cancellation reply from its embedded resource.
            return DeserializeFromEmbeddedResource<HubEqueueServiceResponseType>(
                HubEqueue_v3_1_0_RefMsg.Response0CancelBooking);
        }
		
        private void SendTestCancelBookingResponse(ConnectionSettings connectionSettings, int linkIn)
        {
            var testCancelBookingResponse = GetTestCancelBookingResponse();

            SendHubEqueueServiceResponse(connectionSettings, linkIn, testCancelBookingResponse);
        }

		
		/// <summary>
		/// Saves the cancellation first and sends the reply only after the save returns, so an
		/// exception from the procedure means no reply goes out.
		/// </summary>
		private XmlProcessingResult ProcessingCancelBookingRequest(
			ConnectionSettings connectionSettings, 
			int linkInReq,
			cancelBookingRequest request)
        {
            if (IsTestCancelBookingRequest(request))
            {
                SendTestCancelBookingResponse(connectionSettings, linkInReq);
                return XmlProcessingResult.Successful;
            }

            CancelBookingRequestSave(connectionSettings, linkInReq, request);

            SendCancelBookingResponse(
                connectionSettings, linkInReq, request);

            return XmlProcessingResult.Successful;
        }

        /// <summary>
        /// Runs dbo.pgu_book_cancel with the incoming link and the request's identifiers; no result
        /// is read back.
        /// </summary>
        private static void CancelBookingRequestSave(
            ConnectionSettings connectionSettings, 
            int linkInReq,
            cancelBookingRequest request)
        {
            using (var dbClient = new KsDbClient(connectionSettings))
            {
                dbClient.AddParameter("LinkInReq", linkInReq);
                dbClient.AddParameter("BookId", request.BookId);
                dbClient.AddParameter("EsiaId", request.EsiaId);

                dbClient.ExecuteNonQuerySp(@"dbo.pgu_book_cancel");
            }
        }

        private void SendCancelBookingResponse(
            ConnectionSettings connectionSettings,
            int linkInReq,
            cancelBookingRequest request)
        {
            var response = GetCancelBookingResponse(request);
            SendHubEqueueServiceResponse(connectionSettings, linkInReq, response);
        }

        /// <summary>
        /// Builds the reply from the request alone: BookId and EsiaId are echoed with fixed status
        /// code 303 and a fixed message, whatever the procedure did.
        /// </summary>
        private static HubEqueueServiceResponseType GetCancelBookingResponse(cancelBookingRequest request)
        {
            var response = new cancelBookingResponse
                               {
                                   BookId = request.BookId,
                                   EsiaId = request.EsiaId,
                                   Status = new StatusType
                                                {
                                                    StatusCode = "303",
                                                    StatusMessage = "Бронирование слота времени отменено"
                                                }
                               };
            return new HubEqueueServiceResponseType {Item = response};
        }

        /// <summary>
        /// Same fixed-EsiaId check; a match bypasses the booking procedure entirely.
        /// </summary>
        private static bool IsTestBookRequest(bookRequest request)
        {
            return "1234567890".Equals(request.EsiaId, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Loads the canned booking reply from its embedded resource.
        /// </summary>
        private static HubEqueueServiceResponseType GetTestBookResponse()
        {
            return DeserializeFromEmbeddedResource<HubEqueueServiceResponseType>(
                HubEqueue_v3_1_0_RefMsg.Response2Book);
        }

        private void SendTestBookResponse(ConnectionSettings connectionSettings, int linkIn)
        {
            var testBookResponse = GetTestBookResponse();

            SendHubEqueueServiceResponse(connectionSettings, linkIn, testBookResponse);
        }
		
        /// <summary>
        /// Saves the booking and sends a reply only when the procedure returns at least one row in
        /// its first table. With a null set, no tables or no rows, nothing is sent, yet Successful
        /// is still returned.
        /// </summary>
        private XmlProcessingResult ProcessingBookRequest(
			ConnectionSettings connectionSettings, 
			int linkInReq, 
			bookRequest request)
        {
            if (IsTestBookRequest(request))
            {
                SendTestBookResponse(connectionSettings, linkInReq);
                return XmlProcessingResult.Successful;
            }

            var resultDataSet = BookRequestSave(connectionSettings, linkInReq, request);

            if (resultDataSet != null && resultDataSet.Tables.Count > 0 && resultDataSet.Tables[0].Rows.Count > 0)
            {
                // Only the first row feeds the reply; any further rows are ignored.
                var row = resultDataSet.Tables[0].Rows[0];

                SendBookResponse(
                    connectionSettings, linkInReq, request, row);
            }

            return XmlProcessingResult.Successful;
        }

        private void SendBookResponse(
            ConnectionSettings connectionSettings,
            int linkInRequest,
            bookRequest request,
            DataRow row)
        {
            var response = GetBookResponse(request, row);
            SendHubEqueueServiceResponse(connectionSettings, linkInRequest, response);
        }

		/// <summary>
		/// Mixes sources: SlotId is the request's first SlotId and OrganizationId comes from the
		/// request, while ServiceId, AreaId, VisitTime, Duration and the status come from the
		/// result row. Duration goes through To&lt;byte?&gt;() rather than a direct cast, unlike
		/// VisitTime.
		/// </summary>
		private static HubEqueueServiceResponseType GetBookResponse(bookRequest request, DataRow row)
		{
			var response = new bookResponse
				{
					BookId = request.BookId,
					EsiaId = request.EsiaId,
					Status = new StatusType
					{
						StatusCode = row["StatusCode"].ToString(),
						StatusMessage = row["StatusMessage"].ToString()
					},
					TimeSlot = new TimeSlotType
					{
						SlotId = request.SlotId[0],
						ServiceId = row["ServiceId"].ToString(),
						OrganizationId = request.OrganizationId,
						AreaId = row["AreaId"].ToString(),
						VisitTime = (DateTime) row["VisitTime"],
						Duration = row["Duration"].To<byte?>()
					}
				};
			return new HubEqueueServiceResponseType { Item = response };
		}

        /// <summary>
        /// Only the first SlotId is sent, so of several slot IDs just SlotId[0] is used, and an
        /// empty SlotId list makes the indexer throw before the procedure runs. UserType is sent as
        /// its integer enum value and PreliminaryReservationPeriod with an explicit Int16 type.
        /// </summary>
        private static DataSet BookRequestSave(
            ConnectionSettings connectionSettings,
            int linkInReq, 
            bookRequest request)
        {
            using (var dbClient = new KsDbClient(connectionSettings))
            {
                dbClient.AddParameter("LinkInReq", linkInReq);
                dbClient.AddParameter("BookId", request.BookId);
                dbClient.AddParameter("SlotId", request.SlotId[0]);
                dbClient.AddParameter("OrganizationId", request.OrganizationId);
                dbClient.AddParameter("UserType", (int)request.UserType);
                dbClient.AddParameter("EsiaId", request.EsiaId);
                dbClient.AddParameter("LastName", request.LastName);
                dbClient.AddParameter("FirstName", request.FirstName);
                dbClient.AddParameter("MiddleName", request.MiddleName);
                dbClient.AddParameter("Email", request.Email);
                dbClient.AddParameter("MobilePhone", request.MobilePhone);
                dbClient.AddParameter("UserSnils", request.UserSnils);
                dbClient.AddParameter("CaseNumber", request.CaseNumber);
                dbClient.AddParameter("PreliminaryReservation", request.PreliminaryReservation);
                dbClient.AddParameter("PreliminaryReservationPeriod", request.PreliminaryReservationPeriod, DbType.Int16);

                return dbClient.ExecuteDataSetSp(@"dbo.pgu_book", 1);
            }
        }
		
        /// <summary>
        /// Every reply path ends here: the response object, a one-element schema array and the
        /// fixed file name HubEqueue.xml go to the base OutputResponseSaveAndSend along with the
        /// incoming link.
        /// </summary>
        private void SendHubEqueueServiceResponse(
            ConnectionSettings connectionSettings, 
            int linkInRequest, 
            HubEqueueServiceResponseType hubEqueueServiceResponse)
        {
            OutputResponseSaveAndSend(
                connectionSettings,
                linkInRequest,
                hubEqueueServiceResponse,
                new[] { global::Allabex.SMU.XML.Data.XML.Smev3.EPGU.Hub.Equeue.HubEqueue_v3_1_0.XSD },
                "HubEqueue.xml");
        }
		
		/// <summary>
		/// Compares the exact local name and namespace URI with ordinal equality, so the element's
		/// prefix does not matter and any other namespace, including another version, is rejected.
		/// </summary>
		public static bool IsHubEqueue_v3_1_0(System.Xml.XmlElement element)
        {
            return element.LocalName == "HubEqueueServiceRequest"
                   && element.NamespaceURI == @"http://epgu.gosuslugi.ru/hub/equeue/3.1.0";
        }
	}
}
