using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// A file or folder of an update in the older update model, named relative to the version
    /// folder.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://updates.example")]
    public class UpdateFileInfo
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public long Size { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
