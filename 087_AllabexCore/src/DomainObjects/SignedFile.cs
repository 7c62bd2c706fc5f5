using System;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// A file the user has signed: its name and the detached signature (Base64).
    /// </summary>
    [Serializable]
    public class SignedFile
    {
        public string FileName { get; set; }

        public string Signature { get; set; }
    }
}
