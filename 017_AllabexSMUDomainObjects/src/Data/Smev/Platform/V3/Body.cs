/*
 * Holds an SMEV 3 message body as up to fifteen optional parts, one for each request or response
 * kind, and converts between that object and XML. The parsing constructor searches the document
 * for each known element name in the version's main namespace and builds the matching part from
 * the whole document, so several parts can be filled at once. GetXml rebuilds the body by
 * appending the root element of each part that is present, in a fixed order. SetSystemCertificate
 * passes a certificate down to the request-side parts, and the three query methods read results
 * only from the GetResponseResponse part.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class Body:BodyBase
	{
		/// <summary>
		/// Each part stays null unless its element was found during parsing or a caller assigns it.
		/// Every method below checks for null before using a part, so any combination of parts is
		/// allowed, including none.
		/// </summary>
		public SendRequestRequestBase SendRequestRequest;
		public SendRequestResponseBase SendRequestResponse;
		public GetRequestRequestBase GetRequestRequest;
		public GetRequestResponseBase GetRequestResponse;
		public AckRequestBase AckRequest;
		public SendResponseRequestBase SendResponseRequest;
		public SendResponseResponseBase SendResponseResponse;
		public GetResponseRequestBase GetResponseRequest;
		public GetResponseResponseBase GetResponseResponse;
		public GetInteractionStatusRequestBase GetInteractionStatusRequest;
		public GetInteractionStatusResponseBase GetInteractionStatusResponse;
		public GetIncomingQueueStatisticsRequestBase GetIncomingQueueStatisticsRequest;
		public GetIncomingQueueStatisticsResponseBase GetIncomingQueueStatisticsResponse;
		public GetStatusRequestBase GetStatusRequest;
		public GetStatusResponseBase GetStatusResponse;

		/// <summary>
		/// Leaves every part null and does not set SmevVersion, unlike the parsing constructor;
		/// GetXml then writes only the parts a caller assigns.
		/// </summary>
		public Body()
		{
		}

		/// <summary>
		/// version only chooses the namespace that element names are matched in, through
		/// Namespaces.Smev3NameSpace; SmevVersion is fixed at "3.0" whatever version is passed.
		/// Each part's constructor receives the whole document rather than the element that was
		/// found, so it locates its own data again.
		/// </summary>
		public Body(XmlDocument xmlDocument, string version)
		{
			SmevVersion = "3.0";

			// The checks are separate ifs, not else-ifs. A document holding both a
			// SendRequestRequest and a SendRequestResponse element therefore yields two filled
			// parts. An element in any other namespace is not matched, and its part stays null.
			if (xmlDocument.GetElementByTagName("SendRequestRequest", Namespaces.Smev3NameSpace(version)) != null)
				SendRequestRequest = new SendRequestRequest(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("SendRequestResponse", Namespaces.Smev3NameSpace(version)) != null)
				SendRequestResponse = new SendRequestResponse(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("GetRequestRequest", Namespaces.Smev3NameSpace(version)) != null)
				GetRequestRequest = new GetRequestRequest(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("GetRequestResponse", Namespaces.Smev3NameSpace(version)) != null)
				GetRequestResponse = new GetRequestResponse(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("AckRequest", Namespaces.Smev3NameSpace(version)) != null)
				AckRequest = new AckRequest(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("SendResponseRequest", Namespaces.Smev3NameSpace(version)) != null)
				SendResponseRequest = new SendResponseRequest(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("SendResponseResponse", Namespaces.Smev3NameSpace(version)) != null)
				SendResponseResponse = new SendResponseResponse(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("GetResponseRequest", Namespaces.Smev3NameSpace(version)) != null)
				GetResponseRequest = new GetResponseRequest(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("GetResponseResponse", Namespaces.Smev3NameSpace(version)) != null)
				GetResponseResponse = new GetResponseResponse(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("GetInteractionStatusRequest", Namespaces.Smev3NameSpace(version)) != null)
				GetInteractionStatusRequest = new GetInteractionStatusRequest(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("GetInteractionStatusResponse", Namespaces.Smev3NameSpace(version)) != null)
				GetInteractionStatusResponse = new GetInteractionStatusResponse(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("GetIncomingQueueStatisticsRequest", Namespaces.Smev3NameSpace(version)) != null)
				GetIncomingQueueStatisticsRequest = new GetIncomingQueueStatisticsRequest(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("GetIncomingQueueStatisticsResponse", Namespaces.Smev3NameSpace(version)) != null)
				GetIncomingQueueStatisticsResponse = new GetIncomingQueueStatisticsResponse(xmlDocument, version);


			if (xmlDocument.GetElementByTagName("GetStatusRequest", Namespaces.Smev3NameSpace(version)) != null)
				GetStatusRequest = new GetStatusRequest(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("GetStatusResponse", Namespaces.Smev3NameSpace(version)) != null)
				GetStatusResponse = new GetStatusResponse(xmlDocument, version);
		}

		/// <summary>
		///     Преобразовать объект в xml формат
		/// </summary>
		/// <returns>Возвращает документ Xml</returns>
		public override XmlDocument GetXml()
		{
			// base.GetXml supplies the document whose root receives the parts, so the output holds
			// what BodyBase produces plus the parts appended below.
			var xmlDocument = base.GetXml();

			#region запросы

			// Parts are appended in the order of these blocks, not the order in which they were
			// parsed, so reordering the blocks changes the element order in the output. A part
			// whose own GetXml returns a document without a root element is skipped silently.
			if (SendRequestRequest != null)
			{
				var sendRequestRequestElement = SendRequestRequest.GetXml().DocumentElement;
				if (sendRequestRequestElement != null)
					xmlDocument.DocumentElement.AddChildElement(sendRequestRequestElement);
			}
			if (SendRequestResponse != null)
			{
				var sendRequestResponseElement = SendRequestResponse.GetXml().DocumentElement;
				if (sendRequestResponseElement != null)
					xmlDocument.DocumentElement.AddChildElement(sendRequestResponseElement);
			}
			if (GetRequestRequest != null)
			{
				var getRequestRequestElement = GetRequestRequest.GetXml().DocumentElement;
				if (getRequestRequestElement != null)
					xmlDocument.DocumentElement.AddChildElement(getRequestRequestElement);
			}
			if (GetRequestResponse != null)
			{
				var getRequestResponseElement = GetRequestResponse.GetXml().DocumentElement;
				if (getRequestResponseElement != null)
					xmlDocument.DocumentElement.AddChildElement(getRequestResponseElement);
			}
			if (AckRequest != null)
			{
				var requestElement = AckRequest.GetXml().DocumentElement;
				if (requestElement != null)
					xmlDocument.DocumentElement.AddChildElement(requestElement);
			}
			if (SendResponseRequest != null)
			{
				var sendResponseRequestElement = SendResponseRequest.GetXml().DocumentElement;
				if (sendResponseRequestElement != null)
					xmlDocument.DocumentElement.AddChildElement(sendResponseRequestElement);
			}
			if (SendResponseResponse != null)
			{
				var sendResponseResponseElement = SendResponseResponse.GetXml().DocumentElement;
				if (sendResponseResponseElement != null)
					xmlDocument.DocumentElement.AddChildElement(sendResponseResponseElement);
			}
			if (GetResponseRequest != null)
			{
				var getResponseRequestElement = GetResponseRequest.GetXml().DocumentElement;
				if (getResponseRequestElement != null)
					xmlDocument.DocumentElement.AddChildElement(getResponseRequestElement);
			}
			if (GetResponseResponse != null)
			{
				var getResponseResponseElement = GetResponseResponse.GetXml().DocumentElement;
				if (getResponseResponseElement != null)
					xmlDocument.DocumentElement.AddChildElement(getResponseResponseElement);
			}
			if (GetInteractionStatusRequest != null)
			{
				var getInteractionStatusRequestElement = GetInteractionStatusRequest.GetXml().DocumentElement;
				if (getInteractionStatusRequestElement != null)
					xmlDocument.DocumentElement.AddChildElement(getInteractionStatusRequestElement);
			}
			if (GetInteractionStatusResponse != null)
			{
				var getInteractionStatusResponseElement = GetInteractionStatusResponse.GetXml().DocumentElement;
				if (getInteractionStatusResponseElement != null)
					xmlDocument.DocumentElement.AddChildElement(getInteractionStatusResponseElement);
			}
			if (GetIncomingQueueStatisticsRequest != null)
			{
				var getIncomingQueueStatisticsRequestElement = GetIncomingQueueStatisticsRequest.GetXml().DocumentElement;
				if (getIncomingQueueStatisticsRequestElement != null)
					xmlDocument.DocumentElement.AddChildElement(getIncomingQueueStatisticsRequestElement);
			}
			if (GetIncomingQueueStatisticsResponse != null)
			{
				var getIncomingQueueStatisticsResponseElement = GetIncomingQueueStatisticsResponse.GetXml().DocumentElement;
				if (getIncomingQueueStatisticsResponseElement != null)
					xmlDocument.DocumentElement.AddChildElement(getIncomingQueueStatisticsResponseElement);
			}
			if (GetStatusRequest != null)
			{
				var getStatusRequestElement = GetStatusRequest.GetXml().DocumentElement;
				if (getStatusRequestElement != null)
					xmlDocument.DocumentElement.AddChildElement(getStatusRequestElement);
			}
			if (GetStatusResponse != null)
			{
				var getStatusResponseElement = GetStatusResponse.GetXml().DocumentElement;
				if (getStatusResponseElement != null)
					xmlDocument.DocumentElement.AddChildElement(getStatusResponseElement);
			}

			#endregion

			return xmlDocument;
		}

		/// <summary>
		/// Forwards the certificate only to the eight request-side parts; the seven response parts
		/// never receive it. Null parts are passed over, so calling this on an empty body does
		/// nothing. What a part does with the certificate is decided by that part's own
		/// SetSystemCertificate.
		/// </summary>
		public override void SetSystemCertificate(X509Certificate2 certificate)
		{
			if (AckRequest != null)
				AckRequest.SetSystemCertificate(certificate);

			if (GetIncomingQueueStatisticsRequest != null)
				GetIncomingQueueStatisticsRequest.SetSystemCertificate(certificate);

			if (GetInteractionStatusRequest != null)
				GetInteractionStatusRequest.SetSystemCertificate(certificate);

			if (GetRequestRequest != null)
				GetRequestRequest.SetSystemCertificate(certificate);

			if (GetResponseRequest != null)
				GetResponseRequest.SetSystemCertificate(certificate);

			if (GetStatusRequest != null)
				GetStatusRequest.SetSystemCertificate(certificate);

			if (SendRequestRequest != null)
				SendRequestRequest.SetSystemCertificate(certificate);

			if (SendResponseRequest != null)
				SendResponseRequest.SetSystemCertificate(certificate);
		}

		/// <summary>
		/// Only GetResponseResponse can answer. A body holding any other parts, for example only a
		/// SendRequestResponse, returns Error. responseNum then holds a Russian message saying the
		/// GetResponseResponse section is missing, and requestNum is empty, so callers must check
		/// the result before treating responseNum as an identifier.
		/// </summary>
		public override AdapterOperationResult GetNum(out string responseNum, out string requestNum)
		{
			if (GetResponseResponse != null)
				return GetResponseResponse.GetNum(out responseNum, out requestNum);

			responseNum = "Отсутствует раздел GetResponseResponse";
			requestNum = string.Empty;
			return AdapterOperationResult.Error;
		}

		/// <summary>
		/// Follows the same rule as GetNum: the status comes from GetResponseResponse, and
		/// otherwise the result is Error with the missing-section message in status.
		/// </summary>
		public override AdapterOperationResult GetStatus(out string status)
		{
			if (GetResponseResponse != null)
				return GetResponseResponse.GetStatus(out status);

			status = "Отсутствует раздел GetResponseResponse";
			return AdapterOperationResult.Error;
		}

		/// <summary>
		/// Delegates in the same way. Without GetResponseResponse, response carries the
		/// missing-section message instead of content, so it must not be read as payload when Error
		/// is returned.
		/// </summary>
		public override AdapterOperationResult GetResponse(out string response)
		{
			if (GetResponseResponse != null)
				return GetResponseResponse.GetResponse(out response);

			response = "Отсутствует раздел GetResponseResponse";
			return AdapterOperationResult.Error;
		}
	}
}
