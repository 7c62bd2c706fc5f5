/*
 * Converts the RequestStatus block: an integer status code, optional key/value status parameters
 * and an optional description. The constructor collects every StatusParameter element into a
 * NameValueCollection. GetXml writes one StatusParameter element per distinct key.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using Allabex.SMU.Utils.Extensions;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public class RequestStatus : RequestStatusBase
	{		
		public int StatusCode;
		public NameValueCollection StatusParameter;
		public string StatusDescription;

		public RequestStatus()
		{
		}

		public RequestStatus(XmlDocument xmlDocument, string version)
		{
			Version = version;

			StatusCode = XmlUtils.GetElementValue<int>(xmlDocument, "StatusCode", Namespaces.Smev3NameSpace(version));
			// GetElementsByTagName matches descendants at any depth that have this local name and
			// namespace.
			XmlNodeList xmlNodeListStatusParameter = xmlDocument.GetElementsByTagName("StatusParameter", Namespaces.Smev3NameSpace(version));
			// StatusParameter stays null when no such element exists. It can still end up as an
			// empty collection if every pair has an empty key or value.
			if (xmlNodeListStatusParameter.Count > 0)
			{
				StatusParameter = new NameValueCollection();
				foreach (XmlElement xmlElementStatusParameter in xmlNodeListStatusParameter)
				{
					string key = XmlUtils.GetElementValue<string>(xmlElementStatusParameter, "Key", Namespaces.Smev3NameSpace(version));
					string value = XmlUtils.GetElementValue<string>(xmlElementStatusParameter, "Value", Namespaces.Smev3NameSpace(version));
					if (!key.IsNullOrDBNullOrEmpty() && !value.IsNullOrDBNullOrEmpty())
					{
						// NameValueCollection.Add keeps earlier values for a repeated key, and the
						// indexer returns them comma-joined.
						StatusParameter.Add(key, value);
					}
				}
			}
			StatusDescription = XmlUtils.GetElementValue<string>(xmlDocument, "StatusDescription", Namespaces.Smev3NameSpace(version));
		}

		public override XmlDocument GetXml()
		{
			XmlDocument xmlDocument = base.GetXml();

			if (xmlDocument.DocumentElement != null)
			{
				// StatusCode
				if (!StatusCode.IsNullOrDBNullOrEmpty())
				{
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "StatusCode", Namespaces.Smev3NameSpace(Version), StatusCode.ToString());
				}

				// StatusParameter
				if (StatusParameter != null)
				{	
					// AllKeys lists each key once, so pairs (k, a) and (k, b) read from XML are
					// written back as one StatusParameter with Key k and Value "a,b".
					foreach (string key in StatusParameter.AllKeys)
					{
						XmlElement xmlElementStatusParameter = XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "StatusParameter", Namespaces.Smev3NameSpace(Version));
						XmlUtils.AddChildElement(xmlElementStatusParameter, string.Empty, "Key", Namespaces.Smev3NameSpace(Version), key);
						XmlUtils.AddChildElement(xmlElementStatusParameter, string.Empty, "Value", Namespaces.Smev3NameSpace(Version), StatusParameter[key]);
					}
				}

				// StatusDescription
				if (!StatusDescription.IsNullOrDBNullOrEmpty())
				{
					XmlUtils.AddChildElement(xmlDocument.DocumentElement, string.Empty, "StatusDescription", Namespaces.Smev3NameSpace(Version), StatusDescription);
				}
			}
			return xmlDocument;
		}
	}
}
