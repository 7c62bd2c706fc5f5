/*
 * System sound events, numbered from Asterisk 0 to Start 5.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoSoundEvents : int
    {
      Asterisk    = 0
      ,Exclamation = 1
      ,Exit        = 2
      ,Hand        = 3
      ,Question    = 4
      ,Start       = 5
    }
}
