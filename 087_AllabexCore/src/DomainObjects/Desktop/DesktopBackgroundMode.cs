namespace Allabex.Core.DomainObjects.Desktop
{
    /// <summary>
    /// How the background picture of a desktop is laid out.
    /// </summary>
    public enum DesktopBackgroundMode
    {
        /// <summary>Once, as it is.</summary>
        Single,
        /// <summary>Stretched over the desktop.</summary>
        Stretch,
        /// <summary>Repeated over the desktop.</summary>
        Tile
    }
}
