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
        public UsersGroupsIdentifier()
        {
        }

        /// <summary>
        /// The users and groups of the mode.
        /// </summary>
        public UsersGroupsIdentifier(UsersGroupsMode mode)
        {
            Mode = mode;
        }

        public UsersGroupsMode Mode { get; set; }

        public int UserId { get; set; }

        public string ObjectCode { get; set; }

        /// <summary>
        /// The name of the object whose access is set (shown by the access view).
        /// </summary>
        public string CMode { get; set; }

        /// <summary>
        /// Filters of the users and groups to load ("~FIELD=value"); null loads every user.
        /// </summary>
        public List<string> FilteredLinks { get; set; }

        /// <summary>
        /// Code of the schema the users and groups are shown by (for example "SELECT").
        /// </summary>
        public string OutcomeSchemaID { get; set; }

        public bool DoNotShowDisabledUsers { get; set; }

        public bool HighlightOnlineUsers { get; set; }

        /// <summary>
        /// Several users and groups are chosen by their check boxes (otherwise the active one).
        /// </summary>
        public bool MultiSelect { get; set; }

        /// <summary>
        /// Links of the users and groups checked when the choice opens.
        /// </summary>
        public List<string> CheckedLinks { get; set; }

        /// <summary>
        /// The choice has its select button (otherwise it is only looked at and closed).
        /// </summary>
        public bool VisibleSelectButton { get; set; } = true;
    }
}
