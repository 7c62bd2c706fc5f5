using System;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// The account (with administrator rights) under which updates are applied.
    /// </summary>
    [Serializable]
    public class UpdateCredentials : ICloneable
    {
        public bool Enabled { get; set; }

        public string UserName { get; set; }

        public string UserPassword { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
