/*
 * Animation styles. None is the zero value and Default is second.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoAnimationStyle
    {
        None,
        Default,
        Fade,
        Scroll,
        FadeAndScroll,
        EaseOut,
        ExpoEaseOut,
    }
}
