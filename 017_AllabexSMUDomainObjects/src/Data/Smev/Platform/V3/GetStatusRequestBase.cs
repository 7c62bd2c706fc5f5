/*
 * Abstract root for GetStatusRequest: it keeps the version and supplies subclasses with a new
 * document holding an empty GetStatusRequest root in that version's namespace.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public abstract class GetStatusRequestBase
	{
		public string Version;

		public abstract void SetSystemCertificate(X509Certificate2 certificate);

		public virtual XmlDocument GetXml()
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(string.Format("<GetStatusRequest xmlns=\"{0}\"></GetStatusRequest>", Namespaces.Smev3NameSpace(Version)));
			return xmlDocument;
		}
	}
}
