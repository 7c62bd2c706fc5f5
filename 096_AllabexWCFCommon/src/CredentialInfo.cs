using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// The user name and password a call to a WCF service is made with.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CredentialInfo
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
}
