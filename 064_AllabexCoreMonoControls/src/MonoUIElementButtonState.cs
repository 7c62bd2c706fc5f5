/*
 * Button state flags, each one bit from 1 to 16. MouseDownAndOver 3 is MouseDown|MouseOver, and no
 * member is 0.
 */
using System;


namespace Allabex.Core.MonoControls
{
    [Flags]
    public enum  MonoUIElementButtonState: int 
    {
        MouseDown      = 1,
        MouseOver      = 2,
        MouseDownAndOver = 3,
        Inactive       = 4,
        StateButtonDown =8,
        Indeterminate  = 16


    }
}
