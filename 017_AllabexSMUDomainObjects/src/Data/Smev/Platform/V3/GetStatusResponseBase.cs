/*
 * Abstract root for GetStatusResponse: it stores the version and creates the empty root element,
 * in that version's namespace, that subclasses extend.
 */
using System;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public abstract class GetStatusResponseBase
	{
		public string Version;

		public virtual XmlDocument GetXml()
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(string.Format("<GetStatusResponse xmlns=\"{0}\"></GetStatusResponse>", Namespaces.Smev3NameSpace(Version)));
			return xmlDocument;
		}
	}
}
