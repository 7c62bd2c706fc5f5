/*
 * Modifier key flags. Shift 1, Ctrl 2 and Alt 4 are bits, the combined names are their sums
 * (AltCtrl is 6), and All is 7.
 */
using System ;

namespace Allabex.Core.MonoControls
{
    [ Flags ]
    public enum MonoSpecialKeys : int
    {
     Shift       = 1
      ,Ctrl      = 2
      ,ShiftCtrl = 3
      ,Alt       = 4
      ,AltShift  = 5
      ,AltCtrl   = 6
      ,All       = 7
      ,None      = 0
    }
    
}
