using System.Runtime.InteropServices ;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Used to signify left or right positioning of an item
    /// </summary>
    [ ComVisible( true ) ]
    public enum MonoLeftRightAlignment : int
    {
     /// <summary>
     /// Left is 0 and so is the default.
     /// </summary>
     Left = 0
     , Right =1
    }
}
