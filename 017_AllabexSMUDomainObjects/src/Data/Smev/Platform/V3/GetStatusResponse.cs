/*
 * Wraps the GetStatusResponse message, which carries at most one SmevAsyncProcessingMessage. The
 * constructor builds that message from the whole document when its element exists, and GetXml
 * appends the message's root element under the GetStatusResponse root.
 */
using System;
using System.Xml;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class GetStatusResponse : GetStatusResponseBase
	{
		public SmevAsyncProcessingMessageBase SmevAsyncProcessingMessage;

		public GetStatusResponse()
		{
		}

		public GetStatusResponse(XmlDocument xmlDocument, string version)
		{
			Version = version;

			// SmevAsyncProcessingMessage
			if (XmlUtils.GetElementByTagName(xmlDocument, "SmevAsyncProcessingMessage", Namespaces.Smev3NameSpace(version)) != null)
			{
				SmevAsyncProcessingMessage = new SmevAsyncProcessingMessage(xmlDocument, version);
			}
		}

		public override XmlDocument GetXml()
		{
			XmlDocument xmlDocument = base.GetXml();

			// With no processing message set, the result is just the empty root.
			if (xmlDocument.DocumentElement != null && SmevAsyncProcessingMessage != null)
			{
				XmlElement xmlElementSmevAsyncProcessingMessage = SmevAsyncProcessingMessage.GetXml().DocumentElement;
				XmlUtils.AddChildElement(xmlDocument.DocumentElement, xmlElementSmevAsyncProcessingMessage);
			}

			return xmlDocument;
		}
	}
}
