namespace Allabex.Core.MonoControls.ToolBar
{
    /// <summary>
    /// Indicates the change that occurred.
    /// </summary>
    public enum QuickAccessToolbarChangeType
    {
        /// <summary>
        /// ToolAdded is zero, so an unset change type reads as ToolAdded. Location names no tool;
        /// the positions it can move between are QuickAccessToolbarLocation's values.
        /// </summary>
        ToolAdded,
        ToolRemoved,
        Location,
    }

    /// <summary>
    /// Specifies where the quick access toolbar is positioned relative to the ribbon.
    /// </summary>
    public enum QuickAccessToolbarLocation
    {
        /// <summary>
        /// Indicates that the toolbar will appear above the ribbon.
        /// </summary>
        AboveRibbon,

        /// <summary>
        /// Indicates that the toolbar will appear below the ribbon.
        /// </summary>
        BelowRibbon,
    }

    /// <summary>
    /// Indicates the kind of change that occurred to a toolbar.
    /// </summary>
    public enum ToolbarChangeType
    {
        /// <summary>
        /// Created is pinned to 0. The rest count up in declaration order to EndDrag at 8, so
        /// inserting a member renumbers every value after it.
        /// </summary>
        Created = 0,

        Destroyed,

        Opened,

        Closed,

        Resized,

        Docked,

        Undocked,

        StartDrag,

        EndDrag,
    }

    /// <summary>
    /// Specifies the visual style of the toolbars.
    /// </summary>
    public enum ToolbarStyle
    {
        /// <summary>
        /// Values are implicit, from Default at 0 to WindowsVista at 6. Add new styles at the end
        /// so existing numbers keep their meaning.
        /// </summary>
        Default,

        Office2000,

        Office2003,

        VisualStudio2005,

        OfficeXP,

        Office2007,

        WindowsVista,
    }
}
