/*
 * Abstract root for RequestStatus: it holds the version and yields an empty RequestStatus root in
 * that version's namespace.
 */
using System;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public abstract class RequestStatusBase
	{
		public string Version;

		public virtual XmlDocument GetXml()
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(string.Format("<RequestStatus xmlns=\"{0}\"></RequestStatus>", Namespaces.Smev3NameSpace(Version)));
			return xmlDocument;
		}
	}
}
