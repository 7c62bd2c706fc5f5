/*
 * Converts GetStatusRequest between XML and an object holding a timestamp, the timestamp's Id
 * attribute and an optional caller signature. GetXml writes the timestamp in the basic namespace
 * and then the signature. SetSystemCertificate passes a certificate to that signature.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.V3.Basic;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class GetStatusRequest : GetStatusRequestBase
	{
		public DateTime Timestamp;
		public string Id;
		public Signature CallerInformationSystemSignature;

		public GetStatusRequest()
		{
		}

		public GetStatusRequest(XmlDocument xmlDocument, string version)
		{
			Version = version;

			XmlElement xmlElementTimestamp = XmlUtils.GetElementByTagName(xmlDocument, "Timestamp", Namespaces.Smev3BasicNameSpace(version));
			if (xmlElementTimestamp != null)
			{
				// The Id comes from the Timestamp element. XmlElement.GetAttribute returns an
				// empty string, not null, when the attribute is absent, so after parsing Id is
				// never null.
				Timestamp = xmlElementTimestamp.InnerText.To<DateTime>();
				Id = xmlElementTimestamp.GetAttribute("Id");
			}

			XmlElement xmlElement = XmlUtils.GetElementByTagName(xmlDocument, "CallerInformationSystemSignature", Namespaces.Smev3NameSpace(version));
			if (xmlElement != null)
			{
				CallerInformationSystemSignature = new Signature(xmlElement, version);
			}
		}

		public override XmlDocument GetXml()
		{
			XmlDocument xmlDocument = base.GetXml();

			// Timestamp
			if (!Timestamp.IsNullOrDBNullOrEmpty())
			{
				// The "s" format gives the sortable yyyy-MM-ddTHH:mm:ss pattern with no time zone
				// part.
				XmlElement xmlElementTimestamp = XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "Timestamp", Namespaces.Smev3BasicNameSpace(Version), Timestamp.ToString("s"));
				if (Id != null)
				{
					xmlElementTimestamp.SetAttribute("Id", Id);
				}
			}

			// CallerInformationSystemSignature
			if (CallerInformationSystemSignature != null)
			{
				CallerInformationSystemSignature.GetXml(xmlDocument, xmlDocument.DocumentElement);
			}

			return xmlDocument;
		}

		/// <summary>
		/// Does nothing when there is no caller signature.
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
