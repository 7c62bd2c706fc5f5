/*
 * Internal phases for resolving the expansion button's appearance: HotTrack, Normal and Final.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    internal enum NavigationPaneExpansionButtonAppearanceResolutionPhase
    {
        HotTrack,
        Normal,
        Final
    }
}
