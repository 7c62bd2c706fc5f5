namespace Allabex.Core.Views.Abstract.HostContainer.Style
{
    /// <summary>
    /// How much of the covered view shows through a host container's waiting panel.
    /// </summary>
    public enum AlphaChannelTransparency
    {
        WeakBright,
        Medium,
        StrongDark
    }
}
