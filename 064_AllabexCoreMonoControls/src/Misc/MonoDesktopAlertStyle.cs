/*
 * Desktop alert style. Default is the zero value.
 */
namespace Allabex.Core.MonoControls.Misc
{
    public enum MonoDesktopAlertStyle
    {
        Default,
        Office2007,
        WindowsLiveMessenger,
        Classic,
        Custom,
        Balloon
    }
}
