/*
 * Flags for the parts a preset applies to. All is -1, so every bit is set and All contains
 * Appearance and Behavior.
 */
using System ;

namespace Allabex.Core.MonoControls
{
    [ Flags ]
    public enum MonoPresetType : int
    {
      Appearance = 1
      , Behavior= 2
      , All = -1

    }

}
