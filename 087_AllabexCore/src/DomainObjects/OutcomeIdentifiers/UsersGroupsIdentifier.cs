using System;
using System.Collections.Generic;
using Allabex.Core.Identifiers;

namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// Which users and groups to load, and for which user (0 for all).
    /// </summary>
    [Serializable]
    public class UsersGroupsIdentifier : IOutcomeIdentifier
    {
        public UsersGroupsMode Mode { get; set; }

        public int UserId { get; set; }

        public string ObjectCode { get; set; }

        /// <summary>
        /// Links of the users to load; null loads every user.
        /// </summary>
        public List<int> FilteredLinks { get; set; }

        public bool DoNotShowDisabledUsers { get; set; }

        public bool HighlightOnlineUsers { get; set; }
    }
}
