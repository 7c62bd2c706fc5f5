/*
 * Spin button kinds as bit flags 1, 2 and 4. No member is 0.
 */
using System ;

namespace Allabex.Core.MonoControls
{
    [ Flags ]
    public enum MonoSpinButtonTypes
    {
       FirstOrLast        = 1 
      , NextOrPreviousItem =2
      , NextOrPreviousPage =4
    }
}
