/*
 * Says which side a button sits on; Right is 0, so it is the default.
 */
namespace Allabex.Core.MonoControls
{
    public enum MonoButtonAlignment : int
    {
     Right = 0
     ,Left  = 1,
    

    }
}
