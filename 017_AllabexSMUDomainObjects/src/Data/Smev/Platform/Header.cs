/*
 * Wraps the SOAP header of a non-SMEV-3 message. The constructor creates a SmevHeader only when a
 * Header element in the versioned SMEV namespace exists. GetXml appends that header's root to the
 * base document. The two certificate lists are not filled here; Message.GetXml merges them when it
 * signs.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
	[Serializable]
	public class Header : HeaderBase
	{
		public SmevHeaderBase SmevHeader;
		public List<SmevCertificate> SmevCertificates;
		public List<SmevCertificate> RepicientCertificates;

		public Header()
		{
			
		}

		public Header(XmlDocument xmlDocument, string smevVersion)
		{
			if (xmlDocument.GetElementByTagName("Header", Namespaces.SmevNameSpace(smevVersion)) != null)
			{
				SmevHeader = new SmevHeader(xmlDocument, smevVersion);
			}
		}

		public override XmlDocument GetXml()
		{
			var doc = base.GetXml();

			if (doc.DocumentElement != null && SmevHeader != null)
			{
				var smevHeaderDoc = SmevHeader.GetXml();
				if (smevHeaderDoc.DocumentElement != null) doc.DocumentElement.AddChildElement(smevHeaderDoc.DocumentElement);
			}

			return doc;
		}
	}
}
