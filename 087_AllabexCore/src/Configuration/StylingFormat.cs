namespace Allabex.Core.Configuration
{
    /// <summary>
    /// Visual style of the desktop application.
    /// </summary>
    public enum StylingFormat
    {
        NoStyling = 0,
        Windows,
        Office,
        Universal,
        Mono,
        Gtk,
        Linux,
        Office2007Blue,
        Office2010Blue
    }
}
