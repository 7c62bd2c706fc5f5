/*
 * Scroll arrow style. Default is the zero value.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum ScrollArrowStyle
    {
        Default,
        Standard,
        VisualStudio,
        WindowsXP
    }
}
