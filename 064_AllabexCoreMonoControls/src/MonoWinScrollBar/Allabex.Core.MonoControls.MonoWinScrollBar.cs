/*
 * Enums for the scroll bar control: identifiers for its properties, the view styles it offers and
 * the placements of its arrow buttons.
 */
using Allabex.Core.MonoControls.Mdi;
using System.Security.Permissions;
using System.Security;

namespace Allabex.Core.MonoControls.MonoWinScrollBar
{
    /// <summary>
    /// Numbered from 0, so MinMaxButtonsVisible is also the default value of the type, unlike the
    /// schedule's PropertyIds, where 0 is None. Every number from 0 to 42 is used exactly once.
    /// </summary>
    public enum MonoScrollBarPropertyIds
    {
        MinMaxButtonsVisible = 0,
        Orientation = 1,
        ScrollBarArrowStyle = 2,
        Minimum = 3,
        Maximum = 4,
        Value = 5,
        SmallChange = 6,
        LargeChange = 7,
        Appearance = 8,
        NonAutoSize = 9,
        AutoSize = 10,
        ThumbAppearance = 11,
        ButtonAppearance = 12,
        TrackAppearance = 13,
        ButtonStyle = 14,
        UseDefaultContextMenu = 15,
        Owner = 16,
        ScrollBarLook = 17,
        ScrollBarInfo = 18,
        ScrollButtonSize = 19,
        RightToLeft = 20,
        Appearances = 21,
        Enabled = 22,
        ShowsFocus = 23,
        Visible = 24,
        ThumbReposition = 25,
        AutoDisable = 26,
        CancelScroll = 27,
        AutoRepeatDelay = 28,
        PriorityScrolling = 29,
        ThumbRect = 30,
        AppearanceHorizontal = 31,
        AppearanceVertical = 32,
        ThumbAppearanceHorizontal = 33,
        ThumbAppearanceVertical = 34,
        ButtonAppearanceHorizontal = 35,
        ButtonAppearanceVertical = 36,
        TrackAppearanceHorizontal = 37,
        TrackAppearanceVertical = 38,
        ShowMinMaxButtons = 39,
        MinimumThumbWidth = 40,
        MinimumThumbHeight = 41,
        ViewStyle = 42,
    }

    /// <summary>
    /// Implicit values 0 to 6, with Default at 0, so an unset field means Default.
    /// </summary>
    public enum MonoScrollBarViewStyle
    {
        Default,

        Standard,

        Office2007,

        Outlook2007,

        WindowsVista,

        ScenicRibbon,

        Office2010,
    }

    /// <summary>
    /// Arrow placements numbered 0 to 5. Default is 0 and None is 4, so a zero value means Default,
    /// not no arrows.
    /// </summary>
    public enum MonoScrollBarArrowStyle
    {
        Default,

        BothAtLeftTop,

        BothAtRightBottom,

        BothAtEachEnd,

        None,

        OneAtEachEnd,
    }

}
