/*
 * Maps the SMEV 3 Response element to an object and back. The parsing constructor reads the
 * original message identifier, the Id attribute, and any optional response data, metadata, file
 * attachment list and system signature. GetXml writes these under a root that ResponseBase creates
 * in the version's namespace. GetNum, GetStatus and GetResponse answer queries by combining
 * OriginalMessageId with the nested SenderProvidedResponseData and MessageMetadata.
 */
using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class Response : ResponseBase
	{
		public Guid OriginalMessageId;
		public SenderProvidedResponseDataBase SenderProvidedResponseData;
		public MessageMetadataBase MessageMetadata;
		public FSAttachmentsListBase FSAttachmentsList;
		public Signature SenderInformationSystemSignature;
		public string Id;

		public Response()
		{
		}

		/// <summary>
		/// Requires an OriginalMessageId element, and only the first match is read. If the element
		/// is missing there is no node at index 0 and construction fails with an exception; text
		/// that is not a GUID makes the Guid constructor throw. Version is stored first because
		/// GetXml builds its namespaces from it.
		/// </summary>
		public Response(XmlDocument xmlDocument, string version)
		{
			Version = version;

			var oMessageIdNodes = xmlDocument.GetElementsByTagName("OriginalMessageId", Namespaces.Smev3NameSpace(version));
			OriginalMessageId = new Guid(oMessageIdNodes[0].InnerText);
			Id = xmlDocument.GetElementByTagName("Response", Namespaces.Smev3NameSpace(version)).GetAttribute("Id");

			if (xmlDocument.GetElementByTagName("SenderProvidedResponseData", Namespaces.Smev3NameSpace(version)) != null)
				SenderProvidedResponseData = new SenderProvidedResponseData(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("MessageMetadata", Namespaces.Smev3NameSpace(version)) != null)
				MessageMetadata = new MessageMetadata(xmlDocument, version);

			// FSAttachmentsList is the only part here looked up in the basic namespace; the others
			// use the main one.
			if (xmlDocument.GetElementByTagName("FSAttachmentsList", Namespaces.Smev3BasicNameSpace(version)) != null)
				FSAttachmentsList = new FSAttachmentsList(xmlDocument, version);

			// The signature is built from the element that was found, whereas the other parts
			// receive the whole document.
			var sigeElement = xmlDocument.GetElementByTagName("SenderInformationSystemSignature", Namespaces.Smev3NameSpace(version));
			if (sigeElement != null) SenderInformationSystemSignature = new Signature(sigeElement, version);
		}

		public override XmlDocument GetXml()
		{
			var xmlDocument = base.GetXml();

			if (xmlDocument.DocumentElement != null)
			{
				// Id is written only when it is non-empty, so a Response built with the
				// parameterless constructor gets no Id attribute unless one is assigned.
				if (!string.IsNullOrEmpty(Id))
					xmlDocument.DocumentElement.SetAttribute("Id", Id);

				if (!OriginalMessageId.IsNullOrDBNullOrEmpty())
					xmlDocument.DocumentElement.AddChildElement(string.Empty, "OriginalMessageId", Namespaces.Smev3NameSpace(Version), OriginalMessageId.ToString());

				if (SenderProvidedResponseData != null)
				{
					var senderProvidedResponseDataElement = SenderProvidedResponseData.GetXml().DocumentElement;
					if (senderProvidedResponseDataElement != null)
						xmlDocument.DocumentElement.AddChildElement(senderProvidedResponseDataElement);
				}

				if (MessageMetadata != null)
				{
					var messageMetadataElement = MessageMetadata.GetXml().DocumentElement;
					if (messageMetadataElement != null)
						xmlDocument.DocumentElement.AddChildElement(messageMetadataElement);
				}

				if (FSAttachmentsList != null)
				{
					var fsAttachmentsListElement = FSAttachmentsList.GetXml().DocumentElement;
					if (fsAttachmentsListElement != null)
						xmlDocument.DocumentElement.AddChildElement(fsAttachmentsListElement);
				}

				// Signature writes itself into the given document under the root rather than
				// returning a document to append, and it is added after all other children.
				if (SenderInformationSystemSignature != null)
					SenderInformationSystemSignature.GetXml(xmlDocument, xmlDocument.DocumentElement);
			}

			return xmlDocument;
		}

		public override AdapterOperationResult GetNum(out string responseNum, out string requestNum)
		{
			// requestNum is the original message id, and responseNum is the nested data's
			// MessageID. For example, if OriginalMessageId is set but SenderProvidedResponseData
			// is null, the result is Error, requestNum already holds the GUID text and responseNum
			// holds a missing-section message.
			if (OriginalMessageId.IsNullOrDBNullOrEmpty())
			{
				responseNum = "Отсутствует OriginalMessageId";
				requestNum = string.Empty;
				return AdapterOperationResult.Error;
			}

			requestNum = OriginalMessageId.ToString();
			if (SenderProvidedResponseData != null)
				return SenderProvidedResponseData.GetNum(out responseNum);

			responseNum = "Отсутствует SenderProvidedResponseData";
			return AdapterOperationResult.Error;
		}

		public override AdapterOperationResult GetStatus(out string status)
		{
			// Missing metadata is not treated as an error here: the result is Accepted with an
			// empty status.
			if (MessageMetadata != null) return MessageMetadata.GetStatus(out status);
			status = string.Empty; return AdapterOperationResult.Accepted;
		}

		public override AdapterOperationResult GetResponse(out string response)
		{
			if (SenderProvidedResponseData != null)
				return SenderProvidedResponseData.GetResponse(out response);
			response = "Отсутствует раздел SenderProvidedResponseData";
			return AdapterOperationResult.Error;
		}
	}

	[Serializable]
	public abstract class ResponseBase
	{
		/// <summary>
		/// Version feeds Namespaces.Smev3NameSpace for the root and its child elements. The
		/// parameterless Response constructor leaves it null, and GetXml then passes null to that
		/// lookup.
		/// </summary>
		public string Version;

		public abstract AdapterOperationResult GetNum(out string responseNum, out string requestNum);

		public abstract AdapterOperationResult GetStatus(out string status);
		public abstract AdapterOperationResult GetResponse(out string response);

		public virtual XmlDocument GetXml()
		{
			var xmlDocument = new XmlDocument();
			// Builds an empty Response root that declares the version's namespace as its default;
			// every Response document starts from this root.
			xmlDocument.LoadXml(string.Format("<Response xmlns=\"{0}\"></Response>", Namespaces.Smev3NameSpace(Version)));
			return xmlDocument;
		}
	}
}
