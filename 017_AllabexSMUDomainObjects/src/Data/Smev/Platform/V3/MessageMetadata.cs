/*
 * Converts the MessageMetadata block between XML and typed fields and reports its interaction
 * status as text. The constructor pulls scalar values through a generic element reader and builds
 * sender, recipient and supplementary data only when their elements exist. It parses the status as
 * an enum name and takes the Id from the MessageMetadata element itself. GetXml writes the same
 * parts back in a fixed order and omits empty optional ones, while type and status are always
 * written. GetStatus turns the status into a line holding its name and description.
 */
using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;
using Allabex.SMU.DomainObjects.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class MessageMetadata : MessageMetadataBase
	{
		public MessageType MessageType;
		public SmevMember Sender;
		public DateTime SendingTimestamp;
		public string MessageBroker;
		public string DestinationName;
		public SmevMember Recipient;
		public SupplementaryDataBase SupplementaryData;
		public DateTime DeliveryTimestamp;
		public InteractionStatus Status;
		/// <summary>
		/// Read from and written to the Id attribute of the MessageMetadata element, not a child
		/// element.
		/// </summary>
		public string Id;

		public MessageMetadata()
		{
		}

		/// <summary>
		/// Requires a MessageMetadata element in the document, because the Id lookup at the end
		/// dereferences it without a null check. Request calls this constructor only after finding
		/// that element.
		/// </summary>
		public MessageMetadata(XmlDocument xmlDocument, string version)
		{
			Version = version;

			// MessageType
			MessageType = XmlUtils.GetElementValue<MessageType>(xmlDocument, "MessageType", Namespaces.Smev3NameSpace(Version));

			// Sender
			XmlElement xmlElementSender = XmlUtils.GetElementByTagName(xmlDocument, "Sender", Namespaces.Smev3NameSpace(version));
			if (xmlElementSender != null)
			{
				// Sender and Recipient are built from their own elements, while SupplementaryData
				// receives the whole document.
				Sender = new SmevMember(xmlElementSender, version);
			}

			// SendingTimestamp
			SendingTimestamp = XmlUtils.GetElementValue<DateTime>(xmlDocument, "SendingTimestamp", Namespaces.Smev3NameSpace(Version));

			// MessageBroker
			MessageBroker = XmlUtils.GetElementValue<string>(xmlDocument, "MessageBroker", Namespaces.Smev3NameSpace(Version));

			// DestinationName
			DestinationName = XmlUtils.GetElementValue<string>(xmlDocument, "DestinationName", Namespaces.Smev3NameSpace(Version));

			// Recipient
			XmlElement xmlElementRecipient = XmlUtils.GetElementByTagName(xmlDocument, "Recipient", Namespaces.Smev3NameSpace(version));
			if (xmlElementRecipient != null)
			{
				Recipient = new SmevMember(xmlElementRecipient, version);
			}

			// SupplementaryData
			if (XmlUtils.GetElementByTagName(xmlDocument, "SupplementaryData", Namespaces.Smev3NameSpace(version)) != null)
			{
				SupplementaryData = new SupplementaryData(xmlDocument, version);
			}

			// DeliveryTimestamp
			DeliveryTimestamp = XmlUtils.GetElementValue<DateTime>(xmlDocument, "DeliveryTimestamp", Namespaces.Smev3NameSpace(Version));

			// Status
			XmlElement xmlElementStatus = XmlUtils.GetElementByTagName(xmlDocument, "Status", Namespaces.Smev3NameSpace(Version));
			if (xmlElementStatus != null)
			{
				// Enum.Parse here is case-sensitive and throws ArgumentException when the text
				// names no InteractionStatus member. When the element is missing, Status keeps the
				// enum's default value.
				Status = (InteractionStatus) Enum.Parse(typeof (InteractionStatus), xmlElementStatus.InnerText);
			}

			// Id
			Id = XmlUtils.GetElementByTagName(xmlDocument, "MessageMetadata", Namespaces.Smev3NameSpace(version)).GetAttribute("Id");
		}

		public override XmlDocument GetXml()
		{
			var xmlDocument = base.GetXml();

			if (xmlDocument.DocumentElement != null)
			{
				// Id
				xmlDocument.DocumentElement.SetAttribute("Id", Id);

				// MessageType
				XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "MessageType", Namespaces.Smev3NameSpace(Version), MessageType.GetName());

				// Sender
				if (Sender != null)
				{
					XmlElement xmlElementSender = Sender.GetXml().DocumentElement;
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, xmlElementSender);
				}

				// SendingTimestamp
				if (!Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(SendingTimestamp))
				{
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "SendingTimestamp", Namespaces.Smev3NameSpace(Version), SendingTimestamp.ToString("s"));
				}

				// MessageBroker
				if (!Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(MessageBroker))
				{
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "MessageBroker", Namespaces.Smev3NameSpace(Version), MessageBroker);
				}

				// DestinationName
				if (!Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(DestinationName))
				{
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "DestinationName", Namespaces.Smev3NameSpace(Version), DestinationName);
				}

				// Recipient
				if (Recipient != null)
				{
					XmlElement xmlElementRecipient = Recipient.GetXml().DocumentElement;
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, xmlElementRecipient);
				}

				// SupplementaryData
				if (SupplementaryData != null)
				{
					XmlElement xmlElementSupplementaryData = SupplementaryData.GetXml().DocumentElement;
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, xmlElementSupplementaryData);
				}

				// DeliveryTimestamp
				if (!Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(DeliveryTimestamp))
				{
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "DeliveryTimestamp", Namespaces.Smev3NameSpace(Version), DeliveryTimestamp.ToString("s"));
				}

				// Status
				XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "Status", Namespaces.Smev3NameSpace(Version), Status.GetName());				
			}

			return xmlDocument;
		}

		public override AdapterOperationResult GetStatus(out string status)
		{
			// The text is a fixed prefix followed by the enum name and the value returned by
			// GetDescription, separated by spaces. The result code is always Result.
			status = string.Format("Статус: {0} {1}", Status, Status.GetDescription());
			return AdapterOperationResult.Result;
		}
	}
}
