/*
 * Parses and rebuilds the GetResponseResponse message and answers number, status and response
 * queries about it. A document with no ResponseMessage element is read as an empty queue, and in
 * that case no other field is filled. Otherwise the response, the attachment content list and the
 * SMEV signature are each taken when present, and GetXml nests them inside a new ResponseMessage
 * element. The three query methods share one order of checks: empty queue first, then delegation
 * to the parsed response, then an error when that response is absent.
 */
using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class GetResponseResponse : GetResponseResponseBase
	{
		/// <summary>
		/// True when the parsed document had no ResponseMessage element; GetXml then writes only
		/// the bare root.
		/// </summary>
		public bool QueueEmpty;
		public ResponseBase Response;
		public AttachmentContentListBase AttachmentContentList;
		public Signature SMEVSignature;

		public GetResponseResponse()
		{
		}

		public GetResponseResponse(XmlDocument xmlDocument, string version)
		{
			Version = version;

			// пустая очередь
			if (XmlUtils.GetElementByTagName(xmlDocument, "ResponseMessage", Namespaces.Smev3NameSpace(version)) == null)
			{
				QueueEmpty = true;
				return;
			}

			QueueEmpty = false;

			// Response
			if (XmlUtils.GetElementByTagName(xmlDocument, "Response", Namespaces.Smev3NameSpace(version)) != null)
			{
				Response = new Response(xmlDocument, version);
			}

			// AttachmentContentList
			if (XmlUtils.GetElementByTagName(xmlDocument, "AttachmentContentList", Namespaces.Smev3BasicNameSpace(version)) != null)
			{
				AttachmentContentList = new AttachmentContentList(xmlDocument, version);
			}

			// SMEVSignature
			XmlElement xmlElementSMEVSignature = XmlUtils.GetElementByTagName(xmlDocument, "SMEVSignature", Namespaces.Smev3NameSpace(version));
			if (xmlElementSMEVSignature != null)
			{
				SMEVSignature = new Signature(xmlElementSMEVSignature, version);
			}
		}

		public override XmlDocument GetXml()
		{
			XmlDocument xmlDocument = base.GetXml();

			// Children go inside a ResponseMessage wrapper, which is the element the constructor
			// tests to decide that the queue is not empty.
			if (xmlDocument.DocumentElement != null && !QueueEmpty)
			{
				XmlElement xmlElementResponseMessage = XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "ResponseMessage", Namespaces.Smev3NameSpace(Version));

				// Response
				if (Response != null)
				{
					XmlElement xmlElementResponse = Response.GetXml().DocumentElement;
					if (xmlElementResponse != null)
					{
						XmlUtils.AddChildElement(xmlElementResponseMessage, xmlElementResponse);
					}
				}

				// AttachmentContentList
				if (AttachmentContentList != null)
				{
					XmlElement xmlElementAttachmentContentList = AttachmentContentList.GetXml().DocumentElement;
					if (xmlElementAttachmentContentList != null)
					{
						XmlUtils.AddChildElement(xmlElementResponseMessage, xmlElementAttachmentContentList);
					}
				}

				// SMEVSignature
				if (SMEVSignature != null)
				{
					SMEVSignature.GetXml(xmlDocument, xmlElementResponseMessage);
				}
			}

			return xmlDocument;
		}

		/// <summary>
		/// An empty queue is reported as Accepted, with a fixed explanatory text and an empty
		/// request number. A non-empty queue without a Response section yields Error with a
		/// different fixed text.
		/// </summary>
		public override AdapterOperationResult GetNum(out string responseNum, out string requestNum)
		{
			if (QueueEmpty)
			{
				responseNum = "Отсутствует ответ в очереди";
				requestNum = string.Empty;
				return AdapterOperationResult.Accepted;
			}
			if (Response != null)
			{
				return Response.GetNum(out responseNum, out requestNum);
			}
			responseNum = "Отсутствует раздел Response";
			requestNum = string.Empty;
			return AdapterOperationResult.Error;
		}

		/// <summary>
		/// Follows the same three-way order as GetNum: Accepted for an empty queue, delegation to
		/// Response, otherwise Error.
		/// </summary>
		public override AdapterOperationResult GetStatus(out string status)
		{
			if (QueueEmpty)
			{
				status = "Отсутствует ответ в очереди";
				return AdapterOperationResult.Accepted;
			}
			if (Response != null)
			{
				return Response.GetStatus(out status);
			}
			status = "Отсутствует раздел Response";
			return AdapterOperationResult.Error;
		}

		public override AdapterOperationResult GetResponse(out string response)
		{
			if (QueueEmpty)
			{
				response = "Отсутствует ответ в очереди";
				return AdapterOperationResult.Accepted;
			}
			if (Response != null)
			{
				return Response.GetResponse(out response);
			}
			response = "Отсутствует раздел Response";
			return AdapterOperationResult.Error;
		}
	}
}
