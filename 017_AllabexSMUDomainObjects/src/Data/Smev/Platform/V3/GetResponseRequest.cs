/*
 * Converts the GetResponseRequest message between an XmlDocument and an object. The constructor
 * picks out the optional message type selector and caller signature. GetXml starts from the root
 * that the base class builds and appends whichever of the two parts are set. SetSystemCertificate
 * hands a certificate to the signature.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class GetResponseRequest : GetResponseRequestBase
	{
		public MessageTypeSelectorBase MessageTypeSelector;
		public Signature CallerInformationSystemSignature;

		public GetResponseRequest()
		{
		}

		/// <summary>
		/// Each part is built only when its element is found. A missing part stays null and GetXml
		/// later skips it.
		/// </summary>
		public GetResponseRequest(XmlDocument xmlDocument, string version)
		{
			Version = version;

			// MessageTypeSelector
			if (XmlUtils.GetElementByTagName(xmlDocument, "MessageTypeSelector", Namespaces.Smev3NameSpace(version)) != null)
			{
				MessageTypeSelector = new MessageTypeSelector(xmlDocument, version);
			}

			// CallerInformationSystemSignature
			XmlElement xmlElement1 = XmlUtils.GetElementByTagName(xmlDocument, "CallerInformationSystemSignature", Namespaces.Smev3NameSpace(version));
			if (xmlElement1 != null)
			{
				CallerInformationSystemSignature = new Signature(xmlElement1, version);
			}
		}

		public override XmlDocument GetXml()
		{
			XmlDocument xmlDocument = base.GetXml();

			// MessageTypeSelector
			if (MessageTypeSelector != null)
			{
				XmlElement xmlElementMessageTypeSelector = MessageTypeSelector.GetXml().DocumentElement;
				if (xmlElementMessageTypeSelector != null)
				{
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, xmlElementMessageTypeSelector);
				}
			}

			// CallerInformationSystemSignature
			if (CallerInformationSystemSignature != null)
			{
				// The signature writes itself into the target document under the given parent,
				// whereas the selector's own document root is appended.
				CallerInformationSystemSignature.GetXml(xmlDocument, xmlDocument.DocumentElement);
			}

			return xmlDocument;
		}

		/// <summary>
		/// Does nothing when no caller signature was parsed or assigned.
		/// </summary>
		public override void SetSystemCertificate(X509Certificate2 certificate)
		{
			if (CallerInformationSystemSignature != null)
			{
				CallerInformationSystemSignature.Certificate = certificate;
			}
		}
	}
}
