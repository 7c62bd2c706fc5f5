/*
 * Internal phases numbered from 1 to 5, so the default zero value matches no named phase.
 */
namespace Allabex.Core.MonoControls.ExplorerBar
{
    internal enum ScrollButtonAppearanceResolutionPhase
    {
        HotTrack = 1,
        ScrollButton = 2,
        Header = 3,
        Control = 4,
        Final = 5,
    }
}
