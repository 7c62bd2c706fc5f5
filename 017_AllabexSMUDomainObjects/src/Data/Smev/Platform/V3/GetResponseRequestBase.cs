/*
 * Abstract root for GetResponseRequest: it holds the version and gives subclasses a fresh document
 * whose empty root element carries the namespace derived from that version.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public abstract class GetResponseRequestBase
	{
		public string Version;

		public abstract void SetSystemCertificate(X509Certificate2 certificate);

		public virtual XmlDocument GetXml()
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(string.Format("<GetResponseRequest xmlns=\"{0}\"></GetResponseRequest>", Namespaces.Smev3NameSpace(Version)));
			return xmlDocument;
		}
	}
}
