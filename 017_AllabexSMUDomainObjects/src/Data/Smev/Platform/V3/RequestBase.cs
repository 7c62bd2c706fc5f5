/*
 * Abstract root for Request: it holds the version and creates an empty Request root in the
 * namespace derived from it.
 */
using System;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public abstract class RequestBase
	{
		public string Version;

		public virtual XmlDocument GetXml()
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(string.Format("<Request xmlns=\"{0}\"></Request>", Namespaces.Smev3NameSpace(Version)));
			return xmlDocument;
		}
	}
}
