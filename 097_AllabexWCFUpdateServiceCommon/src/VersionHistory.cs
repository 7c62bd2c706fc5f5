using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// The history of changes of a version: its text, and the history file it came from (name and
    /// content) when there is one.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://updates.example")]
    public class VersionHistory
    {
        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public byte[] FileContent { get; set; }

        public bool HasFile
        {
            get { return FileContent != null && FileContent.Length > 0; }
        }
    }
}
