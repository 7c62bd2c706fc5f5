/*
 * Tab scroll button display: None, which is zero, Always or Automatic.
 */
namespace Allabex.Core.MonoControls.Mdi
{
    public enum MonoTabScrollButtons
    {
        None,
        Always,
        Automatic
    }
}
