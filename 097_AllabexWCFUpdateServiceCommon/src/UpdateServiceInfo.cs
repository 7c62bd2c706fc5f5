using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// The name and version of an update service.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://updates.example")]
    public class UpdateServiceInfo
    {
        [DataMember]
        public string ServiceName { get; set; }

        [DataMember]
        public string ServiceVersion { get; set; }
    }
}
