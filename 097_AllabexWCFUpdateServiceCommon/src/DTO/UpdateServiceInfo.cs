using System;
using System.Xml.Serialization;

namespace Allabex.WCF.UpdateService.Common.DTO
{
    /// <summary>
    /// The name and version of the SOAP (ASMX) update service.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/Allabex.WCF.UpdateService.Common")]
    public class UpdateServiceInfo
    {
        public string ServiceName { get; set; }

        public string ServiceVersion { get; set; }
    }
}
