/*
 * Numbers panel properties from zero in declaration order. They cover appearance, auto-scroll and
 * auto-size settings, border, scroll values, enabled and visible.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoPanelPropertyIds
    {
        Appearance,
        AutoScroll,
        AutoScrollMargin,
        AutoScrollMinSize,
        AutoSize,
        AutoSizeMode,
        BorderStyle,
        Enabled,
        HorizontalScrollProperties,
        LargeChange,
        Maximum,
        Minimum,
        ScrollBarLook,
        SmallChange,
        Value,
        VerticalScrollProperties,
        Visible
    }
}
