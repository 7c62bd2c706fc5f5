using System;

namespace Allabex.Core.DomainObjects.Nodes
{
    /// <summary>
    /// A user or a group in the tree of accounts.
    /// </summary>
    [Serializable]
    public class UsersGroupsItem : NavigationItem
    {
        /// <summary>Number of the account (as text).</summary>
        public string UID { get; set; }

        public string DefaultName { get; set; }

        public string Note { get; set; }

        /// <summary>Kind of the account (user or group).</summary>
        public string Type { get; set; }
    }
}
