/*
 * Border style of the MDI client: Solid, which is zero, Inset or None.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MdiClientBorderStyle
    {
        Solid,
        Inset,
        None
    }
}
