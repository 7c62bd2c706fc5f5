/*
 * Service descriptor of a SMEV message, holding a mnemonic and a version string, parsed from an
 * element and written back as two child elements in the namespace chosen by SmevVersion. Parsing
 * reads the first matching descendant of each name and leaves the field null when none exists.
 */
using System;
using Allabex.SMU.DomainObjects.Data.Smev.Platform.Abstruct;
using System.Xml;
using Allabex.SMU.Utils.Utils;

namespace Allabex.SMU.DomainObjects.Data.Smev.Platform
{
    [Serializable]
    public class SmevService : SmevServiceBase
    {
        public string Mnemonic;
        public string Version;
        
        public SmevService() : base() { }

        public SmevService(XmlElement xmlElement, string smevVerson)
        {
            SmevVersion = smevVerson;
            // GetElementsByTagName searches all descendants, not just direct children, so a
            // Mnemonic nested further down still matches; the first one in document order wins.
            XmlNodeList nodeMnemonic = xmlElement.GetElementsByTagName("Mnemonic", Namespaces.SmevNameSpace(smevVerson));
            if (nodeMnemonic.Count > 0)
            {
                Mnemonic = nodeMnemonic[0].InnerText;
            }

            XmlNodeList nodeVersion = xmlElement.GetElementsByTagName("Version", Namespaces.SmevNameSpace(smevVerson));
            if (nodeVersion.Count > 0)
            {
                Version = nodeVersion[0].InnerText;
            }
        }

        public override XmlDocument GetXml()
        {
            XmlDocument xml = base.GetXml();

            // Both values must be non-empty: with only one set, neither element is written and the
            // output holds just the base content.
            if (!String.IsNullOrEmpty(Mnemonic) && !String.IsNullOrEmpty(Version))
            {
                // Writing uses SmevVersion, which a parsed service takes from the smevVerson
                // argument.
                XmlUtils.AddChildElement(xml.DocumentElement,
                                                String.Empty,
                                                "Mnemonic",
                                                Namespaces.SmevNameSpace(SmevVersion),
                                                Mnemonic);
                XmlUtils.AddChildElement(xml.DocumentElement,
                                               String.Empty,
                                               "Version",
                                               Namespaces.SmevNameSpace(SmevVersion),
                                               Version);
            }

            return xml;
        }
    }
}
