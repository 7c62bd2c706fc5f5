using System;
using System.IO;
using System.Xml.Serialization;

namespace Allabex.WCF.UpdateService.Common.DTO
{
    /// <summary>
    /// A file of a version as the SOAP (ASMX) update service sends it, named relative to the
    /// version folder.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/Allabex.WCF.UpdateService.Common")]
    public class UpdateItemInfo
    {
        public FileAttributes Attributes { get; set; }

        public string Checksum { get; set; }

        public bool Exists { get; set; }

        public bool IsFile { get; set; }

        public DateTime LastWriteTime { get; set; }

        public string RelativeName { get; set; }

        public long Size { get; set; }

        [XmlElement(IsNullable = true)]
        public Version Version { get; set; }
    }
}
