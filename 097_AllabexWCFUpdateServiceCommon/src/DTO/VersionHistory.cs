using System;
using System.Xml.Serialization;

namespace Allabex.WCF.UpdateService.Common.DTO
{
    /// <summary>
    /// The history file of a version as the SOAP (ASMX) update service sends it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/Allabex.WCF.UpdateService.Common")]
    public class VersionHistory
    {
        public byte[] FileContent { get; set; }

        public string FileName { get; set; }
    }
}
