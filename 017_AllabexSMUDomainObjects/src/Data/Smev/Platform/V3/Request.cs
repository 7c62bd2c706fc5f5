/*
 * Converts the Request block. The constructor checks for each optional part and builds the
 * matching object, passing most of them the whole document. GetXml appends whatever is set under a
 * Request root. The signature is the only part written into the target document directly rather
 * than appended from its own document. Parsing order and writing order differ, so output order is
 * set solely by GetXml.
 */
using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class Request : RequestBase
	{
		public SenderProvidedRequestDataBase SenderProvidedRequestData;
		public MessageMetadataBase MessageMetadata;
		public FSAttachmentsListBase FSAttachmentsList;
		public string ReplyTo;
		public Signature SenderInformationSystemSignature;

		public Request()
		{
		}

		public Request(XmlDocument xmlDocument, string version)
		{
			Version = version;

			// ReplyTo
			ReplyTo = XmlUtils.GetElementValue<string>(xmlDocument, "ReplyTo", Namespaces.Smev3NameSpace(version));

			// SenderProvidedRequestData
			if (XmlUtils.GetElementByTagName(xmlDocument, "SenderProvidedRequestData", Namespaces.Smev3NameSpace(version)) != null)
			{
				SenderProvidedRequestData = new SenderProvidedRequestData(xmlDocument, version);
			}
			
			// MessageMetadata
			if (XmlUtils.GetElementByTagName(xmlDocument, "MessageMetadata", Namespaces.Smev3NameSpace(version)) != null)
			{
				// Guarded by the presence check above, since the MessageMetadata constructor
				// dereferences that element to read its Id.
				MessageMetadata = new MessageMetadata(xmlDocument, version);
			}

			// FSAttachmentsList
			if (XmlUtils.GetElementByTagName(xmlDocument, "FSAttachmentsList", Namespaces.Smev3BasicNameSpace(version)) != null)
			{
				// The attachment list is found in the basic namespace rather than the main one.
				FSAttachmentsList = new FSAttachmentsList(xmlDocument, version);
			}

			// SenderInformationSystemSignature
			XmlElement xmlElementSenderInformationSystemSignature = XmlUtils.GetElementByTagName(xmlDocument, "SenderInformationSystemSignature", Namespaces.Smev3NameSpace(version));
			if (xmlElementSenderInformationSystemSignature != null)
			{
				SenderInformationSystemSignature = new Signature(xmlElementSenderInformationSystemSignature, version);
			}
		}

		/// <summary>
		/// Children are appended in this sequence: request data, metadata, attachment list,
		/// reply-to, then signature. Moving a block changes the element order in the output.
		/// </summary>
		public override XmlDocument GetXml()
		{
			XmlDocument xmlDocument = base.GetXml();

			// SenderProvidedRequestData
			if (SenderProvidedRequestData != null)
			{
				XmlElement xmlElementSenderProvidedRequestData = SenderProvidedRequestData.GetXml().DocumentElement;
				if (xmlElementSenderProvidedRequestData != null)
				{
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, xmlElementSenderProvidedRequestData);
				}
			}

			// MessageMetadata
			if (MessageMetadata != null)
			{
				XmlElement xmlElementMessageMetadata = MessageMetadata.GetXml().DocumentElement;
				if (xmlElementMessageMetadata != null)
				{
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, xmlElementMessageMetadata);
				}
			}

			// FSAttachmentsList
			if (FSAttachmentsList != null)
			{
				XmlElement xmlElementFSAttachmentsList = FSAttachmentsList.GetXml().DocumentElement;
				if (xmlElementFSAttachmentsList != null)
				{
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, xmlElementFSAttachmentsList);
				}
			}

			// ReplyTo
			if (!ReplyTo.IsNullOrDBNullOrEmpty())
			{
				// A null or empty ReplyTo produces no element.
				XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "ReplyTo", Namespaces.Smev3NameSpace(Version), ReplyTo);
			}

			// SenderInformationSystemSignature
			if (SenderInformationSystemSignature != null)
			{
				// Unlike the other parts, the signature writes itself into this document under the
				// root.
				SenderInformationSystemSignature.GetXml(xmlDocument, xmlDocument.DocumentElement);
			}

			return xmlDocument;
		}
	}
}
