using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// A file a client is about to upload: its name on the server and its size in bytes.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://updates.example")]
    public class UploadFileInfo
    {
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public long Size { get; set; }

        public override string ToString()
        {
            return FileName;
        }
    }
}
