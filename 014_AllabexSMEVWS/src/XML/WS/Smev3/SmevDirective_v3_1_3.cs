using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML;

namespace Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_3
{
    /// <summary>
    /// Directives of SMEV to a sender in the SMEV 3 message exchange 1.3 (urn://x-artefacts-smev-gov-ru/services/message-exchange/types/directive/1.3).
    /// </summary>
    public class SmevDirective_v3_1_3
    {
        public const string NAMESPACE = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/directive/1.3";

        public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/v1_3/smev-message-exchange-directive-1.3.xsd");

        /// <summary>
        /// Directives of SMEV to a sender.
        /// </summary>
        [Serializable]
        [XmlType("Directive", Namespace = NAMESPACE)]
        [XmlRoot("Directive", Namespace = NAMESPACE, IsNullable = false)]
        public class Directive
        {
            [XmlAnyElement]
            public XmlElement[] Any { get; set; }

            [XmlAnyAttribute]
            public XmlAttribute[] AnyAttr { get; set; }
        }
    }
}
