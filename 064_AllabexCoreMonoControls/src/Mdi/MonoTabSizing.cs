/*
 * Tab sizing rule. Default is the zero value.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoTabSizing
    {
        Default,
        Fixed,
        Justified,
        AutoSize,
        Compressed,
        TabsPerRow,
        SizeToFit
    }
}
