using System;
using System.Collections.Generic;
using Allabex.Core.Collections;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers.EOD
{
    /// <summary>
    /// Documents of one object to export: the object, the links of its documents, the exchange
    /// protocol (the object's export protocol when not given), the route's parameters and the
    /// report variant the export belongs to (XML).
    /// </summary>
    [Serializable]
    public class ExportDocumentObject
    {
        public string ObjectCode { get; set; }

        public List<string> Links { get; set; } = new List<string>();

        public string ProtocolCode { get; set; }

        public SerializableStringDictionary Parameters { get; set; }

        public string VariantXML { get; set; }
    }
}
