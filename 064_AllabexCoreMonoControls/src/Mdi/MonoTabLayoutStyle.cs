namespace Allabex.Core.MonoControls.Mdi
{
    /// <summary>
    /// The single-row styles take 0 to 5 and the multi-row styles 6 to 9; inserting a member shifts
    /// those that follow.
    /// </summary>
    public enum MonoTabLayoutStyle
    {
        SingleRowAutoSize,
        SingleRowFixed,
        SingleRowSizeToFit,
        SingleRowJustified,
        SingleRowCompressed,
        SingleRowTabsPerRow,

        MultiRowAutoSize,
        MultiRowFixed,
        MultiRowSizeToFit,
        MultiRowTabsPerRow,

        /// <summary>
        /// A single column of tabs on the left side (LeftTop orientation unless one is set).
        /// </summary>
        TabsOnLeft
    }
}
