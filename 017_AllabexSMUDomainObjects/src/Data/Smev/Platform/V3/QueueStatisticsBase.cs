/*
 * Abstract root for QueueStatistics: it keeps the version and produces an empty QueueStatistics
 * root in that version's namespace.
 */
using System;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public abstract class QueueStatisticsBase
	{
		public string Version;

		public virtual XmlDocument GetXml()
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(string.Format("<QueueStatistics xmlns=\"{0}\"></QueueStatistics>", Namespaces.Smev3NameSpace(Version)));
			return xmlDocument;
		}
	}
}
