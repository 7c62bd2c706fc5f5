namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// What a load of the users and groups returns.
    /// </summary>
    public enum UsersGroupsMode
    {
        All,
        Full,
        Tree,
        Root,
        IdWithName,
        DefinedUser,
        DefinedUserGroups,
        UsersGroupCollapsed,
        UsersOnlineGroupCollapsed,
        GROUP,
        CLIENT,
        GEN,
        CHANGES,
        PROCESS,
        REPORT,
        DOCSTORAGE,

        /// <summary>
        /// The users and groups the locked days are set for.
        /// </summary>
        LockDays,

        /// <summary>
        /// The administrators of a kind (general, client, group, report, process, document storage,
        /// changes history); only a general administrator may list them.
        /// </summary>
        GEN_ADMINS,
        CLIENT_ADMINS,
        GROUP_ADMINS,
        REPORT_ADMINS,
        PROCESS_ADMINS,
        DOCSTORAGE_ADMINS,
        CHANGES_HISTORY_ADMINS
    }
}
