/*
 * Abstract root for MessageMetadata: it holds the version, declares the status query and creates
 * the empty namespaced root that subclasses fill.
 */
using System;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public abstract class MessageMetadataBase
	{
		public string Version;
		
		public abstract AdapterOperationResult GetStatus(out string status);

		public virtual XmlDocument GetXml()
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(string.Format("<MessageMetadata xmlns=\"{0}\"></MessageMetadata>", Namespaces.Smev3NameSpace(Version)));
			return xmlDocument;
		}
	}
}
