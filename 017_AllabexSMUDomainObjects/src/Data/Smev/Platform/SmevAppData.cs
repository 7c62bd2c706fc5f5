/*
 * Holds the AppData payload as a list of XML strings. The constructor collects each AppData child
 * element as text. GetXml parses each string again and appends its root under the base document,
 * so the two directions are linked only through Data.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
	[Serializable]
	public class SmevAppData : SmevAppDataBase
	{
		public List<string> Data;

		public SmevAppData()
		{
			
		}

		/// <summary>
		/// Each child of AppData is kept as its inner XML, so the child's own tag is not kept;
		/// non-element children are skipped.
		/// </summary>
		public SmevAppData(XmlDocument xmlDocument, string smevVersion)
		{
            SmevVersion = smevVersion;
			var appDataElement = xmlDocument.GetElementByTagName("AppData", Namespaces.SmevNameSpace(smevVersion));
			if (appDataElement != null)
			{
				// Data stays null when there is no AppData element, and then GetXml adds nothing;
				// an AppData with no element children gives an empty list.
				Data = new List<string>();
				foreach (XmlNode node in appDataElement.ChildNodes)
				{
					var child = node as XmlElement;
					if (child == null)
						continue;
					Data.Add(child.InnerXml);
				}
			}
		}

		public override XmlDocument GetXml()
		{
			var doc = base.GetXml();
			if (doc.DocumentElement != null && Data != null)
			{
				foreach (var child in Data)
				{
					if (child != null)
					{
						var docchild = new XmlDocument();
						// LoadXml needs exactly one root element, so a stored string with several
						// top-level elements or bare text throws XmlException here.
						docchild.LoadXml(child);
						doc.DocumentElement.AddChildElement(docchild.DocumentElement);
					}
				}
			}
			return doc;
		}
	}
}
