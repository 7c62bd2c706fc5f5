/*
 * Holds nothing: the constructor ignores its arguments and GetXml returns an empty XmlDocument.
 */
using System;
using System.Xml;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
	[Serializable]
	public class Reference
	{
		public Reference(XmlDocument xmlDocument, string smevVersion)
		{
		}

		public XmlDocument GetXml(string smevVersion)
		{
			return new XmlDocument();
		}
	}
}
