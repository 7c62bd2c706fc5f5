using System.Runtime.InteropServices ;

namespace Allabex.Core.MonoControls
{
    /// <summary>
    /// Dictates the horizontal positioning of an item
    /// </summary>
    [ ComVisible( true ) ]
    public enum MonoHorizontalAlignment : int
    {
      /// <summary>
      /// Center is 2 here, but it is 2 in MonoHAlign too with different neighbours; convert by
      /// name.
      /// </summary>
      Left      = 0
      , Right   =1
      , Center  =2
    }

}
