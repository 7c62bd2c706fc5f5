/*
 * Reads and writes a member's Code and Name in the versioned SMEV namespace. The constructor takes
 * the first matching element of each name anywhere among the given element's descendants. GetXml
 * appends only the values that are non-empty.
 */
using System;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
	[Serializable]
	public class SmevMember : SmevMemberBase
	{
		public string Code;
		public string Name;

		public SmevMember()
		{
			
		}
		public SmevMember(XmlElement xmlElement, string smevVerson)
		{
		    SmevVersion = smevVerson;
			var nodeList = xmlElement.GetElementsByTagName("Code", Namespaces.SmevNameSpace(smevVerson));
			if (nodeList.Count > 0)
			{
				Code = nodeList[0].InnerText;
			}
			nodeList = xmlElement.GetElementsByTagName("Name", Namespaces.SmevNameSpace(smevVerson));
			if (nodeList.Count > 0)
			{
				Name = nodeList[0].InnerText;
			}
		}

		public override XmlDocument GetXml()
		{
			// The base document's root is used without a null check, so base.GetXml must return a
			// rooted document.
			var doc = base.GetXml();
			if (!string.IsNullOrEmpty(Code))
			{
			    doc.DocumentElement.AddChildElement("", "Code", Namespaces.SmevNameSpace(SmevVersion), Code);
			}
			if (!string.IsNullOrEmpty(Name))
			{
			    doc.DocumentElement.AddChildElement("", "Name", Namespaces.SmevNameSpace(SmevVersion), Name);
			}
			return doc;
		}
	}
}
