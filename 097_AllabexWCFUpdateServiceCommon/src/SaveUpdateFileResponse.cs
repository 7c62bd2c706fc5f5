using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.UpdateService.Common
{
    /// <summary>
    /// The answer to a file saved on the update service: the path it was written to, or the
    /// error that stopped it.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://updates.example")]
    public class SaveUpdateFileResponse
    {
        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public string Error { get; set; }
    }
}
