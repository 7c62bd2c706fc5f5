namespace Allabex.Core.DomainObjects.OutcomeIdentifiers
{
    /// <summary>
    /// What a load of the settings of objects is about: the settings tree of an object (Node), the
    /// settings of one user or of all users, of an object, the access rights, a tab of the navigator...
    /// </summary>
    public enum SettingMode
    {
        Default,
        Node,
        All,
        Object,
        Users,
        UserObject,
        UserSetting,
        Settings,
        Access,
        NavTab,
        SnapshotHeadTail
    }
}
