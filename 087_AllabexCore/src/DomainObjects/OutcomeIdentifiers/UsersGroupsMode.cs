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
        LockDays
    }
}
