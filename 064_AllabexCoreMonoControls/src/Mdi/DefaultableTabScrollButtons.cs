/*
 * Tab scroll button setting. Default, the zero value, comes before None, Always and Automatic.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum DefaultableTabScrollButtons
    {
        Default,
        None,
        Always,
        Automatic
    }
}
