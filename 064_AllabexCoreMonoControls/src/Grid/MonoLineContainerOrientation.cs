/*
 * Horizontal or vertical orientation for a grid line container. Horizontal is zero.
 */
namespace Allabex.Core.MonoControls.Grid
{
    public enum MonoLineContainerOrientation
    {
        Horizontal,
        Vertical
    }
}
