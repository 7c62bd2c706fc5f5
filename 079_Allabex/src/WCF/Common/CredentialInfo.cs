using System;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// The user a call is made for; the upload service files a user's uploads under UserName.
    /// </summary>
    [Serializable]
    public class CredentialInfo
    {
        public string UserName { get; set; }
    }
}
