/*
 * Position of an indicator: Near 0, Far 1, Center 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoIndicatorAlignment :int
    {
      Near = 0
      ,Far = 1
      ,Center = 2
    }
}
