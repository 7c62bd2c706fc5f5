/*
 * Flags describing how a button looks. All is 18176, the sum of Flat 16384, Checked 1024, Pushed
 * 512 and Inactive 256.
 */
using System ;


namespace Allabex.Core.MonoControls
{
    [ Flags ]
    public enum MonoButtonState : int
    {
      All    = 18176
     ,Checked = 1024
     ,Flat  = 16384
     ,Inactive = 256
     ,Normal   = 0
     ,Pushed   = 512
    }
}
