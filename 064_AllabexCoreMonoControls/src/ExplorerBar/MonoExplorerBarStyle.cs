/*
 * Picks one of three drawing styles. Standard is the zero default.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    public enum MonoExplorerBarStyle
    {
        Standard,
        MsOffice2007,
        MsOffice2010
    }
}
