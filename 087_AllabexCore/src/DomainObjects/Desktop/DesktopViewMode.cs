namespace Allabex.Core.DomainObjects.Desktop
{
    /// <summary>
    /// Which desktop is opened: by its link (Code), or by its name, else the user's first (None).
    /// </summary>
    public enum DesktopViewMode
    {
        None,
        Code
    }
}
