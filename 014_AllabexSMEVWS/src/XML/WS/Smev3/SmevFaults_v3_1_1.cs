using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Allabex.SMEV.XML;

namespace Allabex.SMEV.XML.WS.Smev3.XML.Smev3_v1_1
{
    /// <summary>
    /// Faults of the SMEV 3 message exchange 1.1 (urn://x-artefacts-smev-gov-ru/services/message-exchange/types/faults/1.1), as the details of SOAP faults.
    /// </summary>
    public class SmevFaults_v3_1_1
    {
        public const string NAMESPACE = "urn://x-artefacts-smev-gov-ru/services/message-exchange/types/faults/1.1";

        public static string XSD => AssemblyResources.GetResourceUri("Resources/XSD/Smev3/v1_1/smev-message-exchange-faults-1.1.xsd");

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
