/*
 * Numbers control base properties from zero in declaration order. Appearance is first and
 * UseHotTracking is twelfth.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoControlBasePropertyIds
    {
        Appearance,
        HotTrackAppearance,
        Appearances,
        HotTracking,
        WrapText,
        AutoSize,
        ImageSize,
        ImageList,
        ImageTransparentColor,
        Padding,
        UseMnemonic,
        UseHotTracking,
    }
}
