using System;
using Allabex.DbClient;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Who signed in to a database: the user's id, close code (link), login, full name, kind and
    /// rights, and when the user signed in the time before.
    /// </summary>
    [Serializable]
    public class UserInfo
    {
        public int Id { get; set; }

        public int Link { get; set; }

        public string Name { get; set; }

        public string FullName { get; set; }

        public UserTypes UserType { get; set; }

        public bool IsSysAdmin { get; set; }

        public bool IsGeneralAdmin { get; set; }

        public bool IsAdvanced { get; set; }

        /// <summary>
        /// The previous sign-in of the user; default when this is the first one.
        /// </summary>
        public DateTime LastEntry { get; set; }

        public string DbVersion { get; set; }

        public string PlatformVersion { get; set; }
    }
}
