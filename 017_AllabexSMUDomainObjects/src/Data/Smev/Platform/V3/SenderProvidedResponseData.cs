/*
 * Maps the SMEV 3 SenderProvidedResponseData element to an object and back, and extracts results
 * from it. The parsing constructor reads MessageID, the To value, optional primary content,
 * personal signature and attachment lists, and three outcome parts (rejection, request status and
 * asynchronous processing status), then the Id attribute. GetXml writes these under the root from
 * SenderProvidedResponseDataBase. GetResponse picks one outcome by a fixed priority, GetNum
 * reports MessageID, and Response calls both when answering its own queries.
 */
using System;
using System.Xml;
using Allabex.Core.Utils;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class SenderProvidedResponseData : SenderProvidedResponseDataBase
	{
		public Guid MessageID;
		public string To;
		public MessagePrimaryContentBase MessagePrimaryContent;
		public Signature PersonalSignature;
		public AttachmentHeaderListBase AttachmentHeaderList;
		public RefAttachmentHeaderListBase RefAttachmentHeaderList;
		public RequestRejectedBase RequestRejected;
		public RequestStatusBase RequestStatus;
		public AsyncProcessingStatusBase AsyncProcessingStatus;
		public string Id;

		public SenderProvidedResponseData()
		{
		}

		/// <summary>
		/// MessageID is mandatory and goes straight into the Guid constructor, so missing or
		/// malformed text makes construction throw. Every nested part except the signature is
		/// constructed from the whole document.
		/// </summary>
		public SenderProvidedResponseData(XmlDocument xmlDocument, string version)
		{
			Version = version;

			MessageID = new Guid(xmlDocument.GetElementValue<string>("MessageID", Namespaces.Smev3NameSpace(Version)));
			To = xmlDocument.GetElementValue<string>("To", Namespaces.Smev3NameSpace(Version));

			if (xmlDocument.GetElementByTagName("MessagePrimaryContent", Namespaces.Smev3BasicNameSpace(version)) != null)
				MessagePrimaryContent = new MessagePrimaryContent(xmlDocument, version);

			var psignature = xmlDocument.GetElementByTagName("PersonalSignature", Namespaces.Smev3NameSpace(version));
			if (psignature != null) PersonalSignature = new Signature(psignature, version);

			if (xmlDocument.GetElementByTagName("AttachmentHeaderList", Namespaces.Smev3BasicNameSpace(version)) != null)
				AttachmentHeaderList = new AttachmentHeaderList(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("RefAttachmentHeaderList", Namespaces.Smev3BasicNameSpace(version)) != null)
				RefAttachmentHeaderList = new RefAttachmentHeaderList(xmlDocument, version);

			// RequestRejected, RequestStatus and AsyncProcessingStatus are checked separately, so
			// more than one can be filled; GetResponse then decides which one answers.
			if (xmlDocument.GetElementByTagName("RequestRejected", Namespaces.Smev3NameSpace(version)) != null)
                RequestRejected = new RequestRejected(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("RequestStatus", Namespaces.Smev3NameSpace(version)) != null)
				RequestStatus = new RequestStatus(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("AsyncProcessingStatus", Namespaces.Smev3NameSpace(version)) != null)
				AsyncProcessingStatus = new AsyncProcessingStatus(xmlDocument, version);

			// Id comes from the root element's attribute and is read only after all the parts have
			// been built.
			Id = xmlDocument.GetElementByTagName("SenderProvidedResponseData", Namespaces.Smev3NameSpace(version)).GetAttribute("Id");
		}

		public override XmlDocument GetXml()
		{
			var xmlDocument = base.GetXml();

			if (xmlDocument.DocumentElement != null)
			{
				// Id is always written, while MessageID and To are written only when the extension
				// check reports them as non-empty.
				xmlDocument.DocumentElement.SetAttribute("Id", Id);

				if (!MessageID.IsNullOrDBNullOrEmpty())
					xmlDocument.DocumentElement.AddChildElement(string.Empty, "MessageID", Namespaces.Smev3NameSpace(Version), MessageID.ToString());

				if (!To.IsNullOrDBNullOrEmpty())
					xmlDocument.DocumentElement.AddChildElement(string.Empty, "To", Namespaces.Smev3NameSpace(Version), To);

				if (MessagePrimaryContent != null)
				{
					var messagePrimaryContentElement = MessagePrimaryContent.GetXml().DocumentElement;
					if (messagePrimaryContentElement != null)
						xmlDocument.DocumentElement.AddChildElement(messagePrimaryContentElement);
				}

				if (PersonalSignature != null)
					PersonalSignature.GetXml(xmlDocument, xmlDocument.DocumentElement);

				if (AttachmentHeaderList != null)
				{
					var attachmentHeaderListElement = AttachmentHeaderList.GetXml().DocumentElement;
					if (attachmentHeaderListElement != null)
						xmlDocument.DocumentElement.AddChildElement(attachmentHeaderListElement);
				}
				if (RefAttachmentHeaderList != null)
				{
					var refAttachmentHeaderListElement = RefAttachmentHeaderList.GetXml().DocumentElement;
					if (refAttachmentHeaderListElement != null)
						xmlDocument.DocumentElement.AddChildElement(refAttachmentHeaderListElement);
				}
				// The three outcome parts come after the attachment lists, in the order rejection,
				// request status, asynchronous status.
				if (RequestRejected != null)
				{
					var requestRejectedElement = RequestRejected.GetXml().DocumentElement;
					if (requestRejectedElement != null)
						xmlDocument.DocumentElement.AddChildElement(requestRejectedElement);
				}
				if (RequestStatus != null)
				{
					var requestStatusElement = RequestStatus.GetXml().DocumentElement;
					if (requestStatusElement != null)
						xmlDocument.DocumentElement.AddChildElement(requestStatusElement);
				}
				if (AsyncProcessingStatus != null)
				{
					var asyncProcessingStatusElement = AsyncProcessingStatus.GetXml().DocumentElement;
					if (asyncProcessingStatusElement != null)
						xmlDocument.DocumentElement.AddChildElement(asyncProcessingStatusElement);
				}
			}

			return xmlDocument;
		}

		/// <summary>
		/// Primary content takes priority over a rejection, which takes priority over an
		/// asynchronous status; RequestStatus is never consulted here. For example, a response
		/// holding both RequestRejected and AsyncProcessingStatus returns the rejection's result.
		/// If none of the three is present, the result is Error with a Russian message saying the
		/// result could not be recognised.
		/// </summary>
		public override AdapterOperationResult GetResponse(out string response)
		{
			if (MessagePrimaryContent != null)
				return MessagePrimaryContent.GetResponse(out response);

			if (RequestRejected != null)
				return RequestRejected.GetResponse(out response);

			if (AsyncProcessingStatus != null)
				return AsyncProcessingStatus.GetResponse(out response);

			response = "Не удалось распознать результат";
			return AdapterOperationResult.Error;
		}

		/// <summary>
		/// Returns Result with the GUID text when MessageID is set, and otherwise Error with a
		/// message naming the missing MessageID. Response.GetNum passes this straight through as
		/// responseNum.
		/// </summary>
		public override AdapterOperationResult GetNum(out string result)
		{
			if (!MessageID.IsNullOrDBNullOrEmpty())
			{
				result = MessageID.ToString();
				return AdapterOperationResult.Result;
			}

			result = "Отсутствует MessageID";
			return AdapterOperationResult.Error;
		}
	}

	[Serializable]
	public abstract class SenderProvidedResponseDataBase
	{
		/// <summary>
		/// Version chooses the namespace for the root element, and the subclass also uses it for
		/// its child elements.
		/// </summary>
		public string Version;

		public abstract AdapterOperationResult GetResponse(out string response);

		public abstract AdapterOperationResult GetNum(out string result);

		/// <summary>
		/// Returns a document holding only an empty SenderProvidedResponseData root in the
		/// version's namespace, which subclasses then fill.
		/// </summary>
		public virtual XmlDocument GetXml()
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(string.Format("<SenderProvidedResponseData xmlns=\"{0}\"></SenderProvidedResponseData>", Namespaces.Smev3NameSpace(Version)));

			return xmlDocument;
		}
	}
}
