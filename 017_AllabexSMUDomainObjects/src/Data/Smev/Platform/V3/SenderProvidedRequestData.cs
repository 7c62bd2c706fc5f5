/*
 * Maps the SMEV 3 SenderProvidedRequestData element to an object and back. The parsing constructor
 * reads the Id attribute, MessageID, optional primary content, personal signature and attachment
 * lists, and a TestMessage marker. GetXml writes them in a fixed order under an empty root
 * supplied by SenderProvidedRequestDataBase.
 */
using System;
using System.Xml;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class SenderProvidedRequestData : SenderProvidedRequestDataBase
	{
		public Guid MessageID;
		public MessagePrimaryContentBase MessagePrimaryContent;
		public Signature PersonalSignature;
		public AttachmentHeaderListBase AttachmentHeaderList;
		public RefAttachmentHeaderListBase RefAttachmentHeaderList;
		public bool TestMessage;
		public string ID;

		public SenderProvidedRequestData()
		{
		}

		/// <summary>
		/// MessageID is mandatory: its text goes straight into the Guid constructor, so missing or
		/// malformed text makes construction throw. Nested parts receive the whole document, while
		/// the signature is built from the element that was found.
		/// </summary>
		public SenderProvidedRequestData(XmlDocument xmlDocument, string version)
		{
			Version = version;
			ID = xmlDocument.GetElementByTagName("SenderProvidedRequestData", Namespaces.Smev3NameSpace(version)).GetAttribute("Id");
			MessageID = new Guid(xmlDocument.GetElementValue<string>("MessageID", Namespaces.Smev3NameSpace(Version)));

			if (xmlDocument.GetElementByTagName("MessagePrimaryContent", Namespaces.Smev3BasicNameSpace(version)) != null)
				MessagePrimaryContent = new MessagePrimaryContent(xmlDocument, version);

			var sigele = xmlDocument.GetElementByTagName("PersonalSignature", Namespaces.Smev3NameSpace(version));
			if (sigele != null) PersonalSignature = new Signature(sigele, version);


			// Attachment lists are looked up in the basic namespace, like the primary content, while
			// the other parts use the main one.
			if (xmlDocument.GetElementByTagName("AttachmentHeaderList", Namespaces.Smev3BasicNameSpace(version)) != null)
				AttachmentHeaderList = new AttachmentHeaderList(xmlDocument, version);

			if (xmlDocument.GetElementByTagName("RefAttachmentHeaderList", Namespaces.Smev3BasicNameSpace(version)) != null)
				RefAttachmentHeaderList = new RefAttachmentHeaderList(xmlDocument, version);

			// TestMessage carries no value; only the element's presence in the main namespace
			// counts, and presence gives true.
			TestMessage = xmlDocument.GetElementByTagName("TestMessage", Namespaces.Smev3NameSpace(version)) != null;
		}

		public override XmlDocument GetXml()
		{
			var xmlDocument = base.GetXml();

			if (xmlDocument.DocumentElement != null)
			{
				// Id is written unconditionally here, unlike Response, which skips an empty Id.
				xmlDocument.DocumentElement.SetAttribute("Id", ID);

				if (!MessageID.IsNullOrDBNullOrEmpty())
					xmlDocument.DocumentElement.AddChildElement(string.Empty, "MessageID", Namespaces.Smev3NameSpace(Version), MessageID.ToString());

				if (MessagePrimaryContent != null)
				{
					var messagePrimaryContentElement = MessagePrimaryContent.GetXml().DocumentElement;
					if (messagePrimaryContentElement != null)
						xmlDocument.DocumentElement.AddChildElement(messagePrimaryContentElement);
				}

				// The signature is written after the primary content and before the attachment
				// lists, and moving this step changes the element order in the output.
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

				// A true flag becomes an empty TestMessage element and false writes nothing, which
				// mirrors how the constructor reads the flag from presence alone.
				if (TestMessage)
					xmlDocument.DocumentElement.AddChildElement(string.Empty, "TestMessage", Namespaces.Smev3NameSpace(Version));
			}

			return xmlDocument;
		}
	}

	[Serializable]
	public abstract class SenderProvidedRequestDataBase
	{
		public string Version;

		public virtual XmlDocument GetXml()
		{
			var xmlDocument = new XmlDocument();
			// Creates an empty root in the namespace chosen by Version, so a parsed object is
			// written back in the namespace it was read from.
			xmlDocument.LoadXml(string.Format("<SenderProvidedRequestData xmlns=\"{0}\"></SenderProvidedRequestData>", Namespaces.Smev3NameSpace(Version)));
			return xmlDocument;
		}
	}
}
