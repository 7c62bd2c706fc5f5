/*
 * Window states: Normal 0, Minimized 1, Maximized 2.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoFormWindowState : int
    {
      Normal       = 0
    ,Minimized    = 1
    ,Maximized    = 2
  }
}
