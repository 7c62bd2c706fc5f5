/*
 * Group box view styles. Default is zero.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoGroupBoxViewStyle
    {
        Default,
        Office2000,
        Office2003,
        Office2007,
        VisualStudio2005,
        XP
    }
}
