using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// An application of the update service with its icon, when its folder has one.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://updates.example")]
    public class ApplicationInfo
    {
        public ApplicationInfo(string appName)
        {
            AppName = appName;
        }

        [DataMember]
        public string AppName { get; set; }

        [DataMember]
        public byte[] Image { get; set; }

        [DataMember]
        public string ImageName { get; set; }
    }
}
