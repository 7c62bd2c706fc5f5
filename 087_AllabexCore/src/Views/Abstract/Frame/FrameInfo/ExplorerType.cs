namespace Allabex.Core.Views.Abstract.Frame.FrameInfo
{
    /// <summary>
    /// The explorer bar a group frame joins: the main (navigation) bar, or the desktop bar.
    /// </summary>
    public enum ExplorerType
    {
        TabControl,
        FirtsLvlExbarDesktop
    }
}
