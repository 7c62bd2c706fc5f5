/*
 * Reads and writes the SMEV header of a non-SMEV-3 message: its wsu Id, Actor, NodeId, MessageId,
 * TimeStamp and MessageClass. The constructor fills each field from the versioned SMEV namespace
 * and leaves it at its default when the element is missing or empty. GetXml writes the attributes
 * only when they are non-empty but always writes all four child elements.
 */
using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
	[Serializable]
	public class SmevHeader : SmevHeaderBase
	{
		/// <summary>
		/// NodeId, MessageId, MessageClass and WsuId hide base fields through `new`, so a
		/// SmevHeaderBase reference does not see these values.
		/// </summary>
		public new string NodeId;
		public new Guid MessageId;
		public DateTime TimeStamp;
		public new MessageClass MessageClass;
		public new string WsuId;
		public string Actor;

		public SmevHeader()
		{
		}

		/// <summary>
		/// The Header is searched from the document root, and SmevVersion is taken from the argument,
		/// so GetXml writes in the same namespace.
		/// </summary>
		public SmevHeader(XmlDocument xmlDocument, string smevVersion)
		{
			SmevVersion = smevVersion;
			// DocumentElement is used without a null check, so the document must have a root
			// element.
			var headerElement = xmlDocument.DocumentElement.GetElementByTagName("Header", Namespaces.SmevNameSpace(smevVersion));
			if (headerElement != null)
			{
				WsuId = headerElement.GetAttribute("Id", Namespaces.WsuNameSpace);
				Actor = headerElement.GetAttribute("Actor", Namespaces.SmevNameSpace(smevVersion));
				var node = headerElement.GetElementByTagName("NodeId", Namespaces.SmevNameSpace(smevVersion));
				if (node != null && !string.IsNullOrEmpty(node.InnerText))
				{
					NodeId = node.InnerText;
				}
				var messId = headerElement.GetElementByTagName("MessageId", Namespaces.SmevNameSpace(smevVersion));
				if (messId != null && !string.IsNullOrEmpty(messId.InnerText))
				{
					// Text that is not a GUID makes this throw FormatException; a missing element
					// leaves Guid.Empty.
					MessageId = new Guid(messId.InnerText);
				}
				var timeStamp = headerElement.GetElementByTagName("TimeStamp", Namespaces.SmevNameSpace(smevVersion));
				if (timeStamp != null && !string.IsNullOrEmpty(timeStamp.InnerText))
				{
					// Convert.ToDateTime parses with the current culture; a missing element leaves
					// DateTime.MinValue.
					TimeStamp = Convert.ToDateTime(timeStamp.InnerText);
				}
				var messClass = headerElement.GetElementByTagName("MessageClass", Namespaces.SmevNameSpace(smevVersion));
				if (messClass != null && !string.IsNullOrEmpty(messClass.InnerText))
				{
					// The match is exact and case-sensitive; any other text leaves MessageClass at
					// its default enum value.
					switch (messClass.InnerText)
					{
						case "REQUEST":
							MessageClass = MessageClass.REQUEST;
						break;
						case "RESPONSE":
							MessageClass = MessageClass.RESPONSE;
						break;
					}
				}
			}
		}

		public override XmlDocument GetXml()
		{
			var doc = base.GetXml();

			if (doc.DocumentElement != null)
			{
				if (!string.IsNullOrEmpty(WsuId))
				{
					doc.DocumentElement.SetAttribute("Id", Namespaces.WsuNameSpace, WsuId);
				}
				if (!string.IsNullOrEmpty(Actor))
				{
					doc.DocumentElement.SetAttribute("Actor", Namespaces.SmevNameSpace(SmevVersion), Actor);
				}
				// These four elements are written even when they were never read, so defaults such
				// as a null NodeId or DateTime.MinValue still appear in the output.
				doc.DocumentElement.AddChildElement("", "NodeId", Namespaces.SmevNameSpace(SmevVersion), NodeId);
				doc.DocumentElement.AddChildElement("", "MessageId", Namespaces.SmevNameSpace(SmevVersion), MessageId.ToString());
				// The "s" format writes the sortable pattern yyyy-MM-ddTHH:mm:ss with no time
				// zone.
				doc.DocumentElement.AddChildElement("", "TimeStamp", Namespaces.SmevNameSpace(SmevVersion), TimeStamp.ToString("s"));
				doc.DocumentElement.AddChildElement("", "MessageClass", Namespaces.SmevNameSpace(SmevVersion), MessageClass.ToString());
			}
			return doc;
		}
	}
}
