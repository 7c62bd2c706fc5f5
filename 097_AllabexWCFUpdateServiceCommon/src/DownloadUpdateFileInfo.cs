using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// A file of a version as the update service sends it: its item, its content and whether the
    /// content is gzipped.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://updates.example")]
    public class DownloadUpdateFileInfo
    {
        [DataMember]
        public UpdateItemInfo Info { get; set; }

        [DataMember]
        public byte[] Content { get; set; }

        [DataMember]
        public bool Zipped { get; set; }
    }
}
