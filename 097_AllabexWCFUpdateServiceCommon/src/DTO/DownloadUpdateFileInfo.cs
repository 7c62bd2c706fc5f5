using System;
using System.Xml.Serialization;

namespace Allabex.WCF.UpdateService.Common.DTO
{
    /// <summary>
    /// A file of a version with its content (gzipped when Zipped) as the SOAP (ASMX) update
    /// service sends it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/Allabex.WCF.UpdateService.Common")]
    public class DownloadUpdateFileInfo
    {
        public byte[] Content { get; set; }

        public UpdateItemInfo Info { get; set; }

        public bool Zipped { get; set; }
    }
}
