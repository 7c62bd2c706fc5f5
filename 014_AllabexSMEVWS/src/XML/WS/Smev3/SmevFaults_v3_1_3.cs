using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML;

namespace Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_3
{
    /// <summary>
    /// Faults of the SMEV 3 message exchange 1.3 (urn://x-artefacts-smev-gov-ru/services/message-exchange/types/faults/1.3), as the details of SOAP faults.
    /// </summary>
    public class SmevFaults_v3_1_3
    {
        public const string NAMESPACE = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/faults/1.3";

        public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/v1_3/smev-message-exchange-faults-1.3.xsd");

        /// <summary>
        /// Description of a fault.
        /// </summary>
        [Serializable]
        [XmlType("SmevFault", Namespace = NAMESPACE)]
        [XmlRoot("SmevFault", Namespace = NAMESPACE, IsNullable = false)]
        public class SmevFault
        {
            [XmlElement("Code")]
            public string Code { get; set; }

            [XmlElement("Description")]
            public string Description { get; set; }
        }
    }
}
