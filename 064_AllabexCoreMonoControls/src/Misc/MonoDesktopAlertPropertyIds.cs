/*
 * Numbers the desktop alert's properties from zero in declaration order. Undefined sits at zero,
 * so a default value names no property. Beside settings such as animation, auto-close, sizes,
 * opacity and link treatment, it has ids for the appearances and for changes to the alert button
 * collection: added, removed and cleared. Inserting a member shifts every later value.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoDesktopAlertPropertyIds
    {
        Undefined,
        AllowMove,
        AnimationSpeed,
        AnimationScrollDirectionShow,
        AnimationScrollDirectionAutoClose,
        AnimationStyleShow,
        AnimationStyleAutoClose,
        AutoClose,
        AutoCloseDelay,
        ButtonImageSize,
        ButtonStyle,
        CloseButtonVisible,
        DropDownButtonVisible,
        FixedSize,
        Opacity,
        ImageSize,
        Style,
        Appearance,
        ButtonAppearance,
        ButtonHotTrackAppearance,
        ButtonPressedAppearance,
        CaptionAppearance,
        TextAppearance,
        FooterTextAppearance,
        CaptionHotTrackAppearance,
        TextHotTrackAppearance,
        FooterTextHotTrackAppearance,
        CaptionAreaAppearance,
        CaptionAreaImageSize,
        GripAreaAppearance,
        Enabled,
        ToolTipText,
        Visible,
        AlertButtonAdded,
        AlertButtonRemoved,
        AlertButtonsCleared,
        AlertButtons,
        MainImageAreaBorderColor,
        MultipleWindowDisplayStyle,
        TreatCaptionAsLink,
        TreatTextAsLink,
        TreatFooterTextAsLink
    }
}
