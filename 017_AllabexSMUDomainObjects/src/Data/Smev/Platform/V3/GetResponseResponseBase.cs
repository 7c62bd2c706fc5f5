/*
 * Abstract root for GetResponseResponse: it keeps the version, declares the number, status and
 * response queries that subclasses answer, and creates the empty namespaced root element that
 * subclasses fill.
 */
using System;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform.V3
{
	[Serializable]
	public abstract class GetResponseResponseBase
	{
		public string Version;

		public abstract AdapterOperationResult GetNum(out string responseNum, out string requestNum);

		public abstract AdapterOperationResult GetStatus(out string status);

		public abstract AdapterOperationResult GetResponse(out string response);

		public virtual XmlDocument GetXml()
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(string.Format("<GetResponseResponse xmlns=\"{0}\"></GetResponseResponse>", Namespaces.Smev3NameSpace(Version)));
			return xmlDocument;
		}
	}
}
