/*
 * Internal list of named phases for resolving the overflow button's appearance, running from
 * HotTrack at zero to Final.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    internal enum NavigationOverflowButtonAppearanceResolutionPhase
    {
        HotTrack,
        Active,
        Selected,
        Button,
        Control,
        Final
    }
}
