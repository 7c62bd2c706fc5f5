/*
 * Answers SMEV3 EQUEUE 3.1.0 service requests only when they are recognized test requests.
 * Processing records the info type, deserializes the element, and passes the request's Item to
 * ByItemType, which dispatches on its exact runtime type to one of seven checks. For a test
 * request the same dispatch picks an embedded canned response, which is deserialized and handed to
 * the inherited save-and-send routine, and the result is Successful. Any other request returns
 * Fail with no reply. A null Item, or a type outside the seven, throws instead of returning Fail.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Allabex.Core.Data;
using Allabex.SMU.DomainObjects.Smev3;
using Allabex.SMU.XML.Data.Resources.SMEV_3_REF_MSG.EPGU.Equeue.v3_1_0;
using Allabex.SMU.XML.Data.XML.Smev3.EPGU.Equeue.EpguEqueue_v3_1_0;
using Allabex.SMU.XML.Serialization;
using Allabex.SMU.XML.XML;

using Allabex.Smev.Sync.Service.XmlFormatManager.XmlProcessing;

namespace Allabex.Smev.Sync.Service.XmlFormatManager.XmlFormat.Smev3Content.EPGU.Equeue
{
	/// <summary>
	/// <see cref="PguXmlFormat"/>
	/// </summary>
	public class EpguEqueue_XmlFormat : PguXmlFormat
	{
		/// <summary>
		/// Значение <see cref="bookRequest.BookId"/> для тестового запроса.
		/// </summary>
		private const string TEST_BOOK_ID = "t5558564-bf72-4bc3-be55-b6c4e3195123";

		/// <summary>
		/// Значение <see cref="getRefAttributesListRequest.RefNames"/> для тестового запроса.
		/// </summary>
		private const string TEST_REF_NAME = "ORGANIZATIONS";

		/// <summary>
		/// Значение <see cref="getSlotsRequest.EsiaId"/> для тестового запроса.
		/// </summary>
		private const string TEST_ESIA_ID = "1234567890";

		/// <summary>
		/// <see cref="PguXmlFormat.PguXmlFormat"/>
		/// </summary>
		public EpguEqueue_XmlFormat(XmlDocumentProcessing documentProcessing, IParentXmlFormat parentFormat, XmlElement element)
			: base(documentProcessing, parentFormat, element)
		{
		}

		/// <summary>
		/// Возвращает, соответствует ли <paramref name="element"/> структуре документа SMEV3_EPGU_EQUEUE
		/// и версии пространства имен 3.1.0
		/// </summary>
		/// <param name="element">Тестируемый элемент</param>
		public static bool IsEpguEqueue_v3_1_0(XmlElement element)
		{
			return element.LocalName == "EqueueServiceRequest"
				&& element.NamespaceURI == "http://epgu.gosuslugi.ru/equeue/3.1.0";
		}

		/// <summary>
		/// <see cref="XmlFormat.Processing"/>
		/// </summary>
		public override XmlProcessingResult Processing()
		{
			Smev3InfoTypeSave(Smev3InfoType.Equeue_v_3_1_0);

			EqueueServiceRequestType request = Serializer.DeserializeFromXmlElement<EqueueServiceRequestType>(Element);

			// Fail here means only "not a test request"; real requests get no further handling in
			// this class.
			if (IsTestEqueueServiceRequest(request))
			{
				return XmlProcessingResult.Successful;
			}
			else
			{
				return XmlProcessingResult.Fail;
			}
		}

		/// <summary>
		/// Calls the static object overload below, then SendTestResponse reruns the same type
		/// dispatch to choose the reply.
		/// </summary>
		private bool IsTestEqueueServiceRequest(EqueueServiceRequestType request)
		{
			if (IsTestEqueueServiceRequest(request?.Item))
			{
				SendTestResponse(request?.Item);
				return true;
			}

			return false;
		}

		private static bool IsTestEqueueServiceRequest(object item)
		{
			return ByItemType
			(
				item,
				item_ => IsTestBookRequest(item_),
				item_ => IsTestCancelBookingRequest(item_),
				item_ => IsTestGetBookingStatusRequest(item_),
				item_ => IsTestGetRefAttributesListRequest(item_),
				item_ => IsTestGetRefItemsListRequest(item_),
				item_ => IsTestGetRefsListRequest(item_),
				item_ => IsTestGetSlotsRequest(item_)
			);
		}

		/// <summary>
		/// The casts in these checks cannot fail when reached through ByItemType, because it calls
		/// only the check whose key equals the item's exact type.
		/// </summary>
		private static bool IsTestBookRequest(object item)
		{
			bookRequest request = (bookRequest)item;

			return TEST_BOOK_ID.Equals(request.BookId, StringComparison.OrdinalIgnoreCase);
		}

		private static bool IsTestCancelBookingRequest(object item)
		{
			cancelBookingRequest request = (cancelBookingRequest)item;

			return TEST_BOOK_ID.Equals(request.BookId, StringComparison.OrdinalIgnoreCase);
		}

		private static bool IsTestGetBookingStatusRequest(object item)
		{
			getBookingStatusRequest request = (getBookingStatusRequest)item;

			return TEST_BOOK_ID.Equals(request.BookId, StringComparison.OrdinalIgnoreCase);
		}

		private static bool IsTestGetRefAttributesListRequest(object item)
		{
			getRefAttributesListRequest request = (getRefAttributesListRequest)item;

			// Exactly one ref name is required: ["organizations"] is a test, but ["ORGANIZATIONS",
			// "X"] is not.
			return request.RefNames != null
				&& request.RefNames.Count == 1
				&& TEST_REF_NAME.Equals(request.RefNames[0], StringComparison.OrdinalIgnoreCase);
		}

		private static bool IsTestGetRefItemsListRequest(object item)
		{
			getRefItemsListRequest request = (getRefItemsListRequest)item;

			return TEST_REF_NAME.Equals(request.RefName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Every getRefsListRequest is treated as a test and answered.
		/// </summary>
		private static bool IsTestGetRefsListRequest(object item)
		{
			return true;
		}

		private static bool IsTestGetSlotsRequest(object item)
		{
			getSlotsRequest request = (getSlotsRequest)item;

			return TEST_ESIA_ID.Equals(request.EsiaId, StringComparison.OrdinalIgnoreCase);
		}

		private void SendTestResponse(object item)
		{
			ConnectionSettings connectionSettings = DocumentProcessing.ProcessingContext.СonnectionSettings;

			// int.Parse throws FormatException if Link is not an integer; by then the item has
			// already matched as a test, so Processing ends with that exception.
			int linkInRequest = int.Parse(DocumentProcessing.ProcessingContext.Link);

			// Item is passed rather than the request, so the resource choice follows the same type
			// dispatch as the test check.
			EqueueServiceResponseType response = DeserializeFromEmbeddedResource<EqueueServiceResponseType>(GetResponseEmbeddedUri(item));

			SendResponse(connectionSettings, linkInRequest, response);
		}

		private static string GetResponseEmbeddedUri(object item)
		{
			// Arguments are positional and must follow ByItemType's parameter order; for example,
			// the fourth lambda serves getRefAttributesListRequest. Swapping two of them sends the
			// wrong canned response.
			return ByItemType
			(
				item,
				item_ => EpguEqueue_v3_1_0_RefMsg.Response5,
				item_ => EpguEqueue_v3_1_0_RefMsg.Response3,
				item_ => EpguEqueue_v3_1_0_RefMsg.Response4,
				item_ => EpguEqueue_v3_1_0_RefMsg.Response1,
				item_ => EpguEqueue_v3_1_0_RefMsg.Response0,
				item_ => EpguEqueue_v3_1_0_RefMsg.Response2,
				item_ => EpguEqueue_v3_1_0_RefMsg.Response6
			);
		}

		/// <summary>
		/// Inside typeof the names resolve to the request types, not to these same-named
		/// parameters, because typeof takes only a type name.
		/// </summary>
		private static T ByItemType<T>(object item,
			Func<object, T> bookRequest,
			Func<object, T> cancelBookingRequest,
			Func<object, T> getBookingStatusRequest,
			Func<object, T> getRefAttributesListRequest,
			Func<object, T> getRefItemsListRequest,
			Func<object, T> getRefsListRequest,
			Func<object, T> getSlotsRequest)
		{
			Type type = item?.GetType();

			if (type == null)
			{
				throw new Exception("Type is empty.");
			}

			// The map is rebuilt on every call and is keyed by exact type, so a subclass of a
			// request type falls through to the unknown-type exception.
			Dictionary<Type, Func<object, T>> choice = new Dictionary<Type, Func<object, T>>()
			{
				{ typeof(bookRequest), bookRequest },
				{ typeof(cancelBookingRequest), cancelBookingRequest },
				{ typeof(getBookingStatusRequest), getBookingStatusRequest },
				{ typeof(getRefAttributesListRequest), getRefAttributesListRequest },
				{ typeof(getRefItemsListRequest), getRefItemsListRequest },
				{ typeof(getRefsListRequest), getRefsListRequest },
				{ typeof(getSlotsRequest), getSlotsRequest }
			};

			if (choice.ContainsKey(type))
			{
				return choice[type](item);
			}
			else
			{
				throw new Exception($"Unknown type: {type}");
			}
		}

		private void SendResponse(ConnectionSettings connectionSettings, int linkInRequest, EqueueServiceResponseType response)
		{
			// Passes the EQUEUE 3.1.0 schema set and the file name "EpguEqueue.xml" to the
			// inherited OutputResponseSaveAndSend.
			OutputResponseSaveAndSend(connectionSettings, linkInRequest, response, new[] { Allabex.SMU.XML.Data.XML.Smev3.EPGU.Equeue.EpguEqueue_v3_1_0.XSD }, "EpguEqueue.xml");
		}
	}
}
