using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML;

namespace Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_2
{
    /// <summary>
    /// Faults of the SMEV 3 message exchange 1.2 (urn://x-artefacts-smev-gov-ru/services/message-exchange/types/faults/1.2), as the details of SOAP faults.
    /// </summary>
    public class SmevFaults_v3_1_2
    {
        public const string NAMESPACE = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/faults/1.2";

        public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/v1_2/smev-message-exchange-faults-1.2.xsd");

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
