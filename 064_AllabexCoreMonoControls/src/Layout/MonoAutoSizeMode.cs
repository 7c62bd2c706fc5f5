/*
 * Auto-size behaviour: GrowAndShrink, the zero default, or GrowOnly.
 */
namespace Allabex.Core.MonoControls.Layout
{
    public enum MonoAutoSizeMode
    {
        GrowAndShrink,
        GrowOnly
    }
}
