/*
 * Side for tabs: Top, which is zero, Bottom, Left or Right.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoTabLocation
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
