/*
 * MDI view style choices. Default is zero.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum ViewStyle
    {
        Default,
        Office2003,
        VisualStudio2005,
        Standard,
        Office2007
    }
}
