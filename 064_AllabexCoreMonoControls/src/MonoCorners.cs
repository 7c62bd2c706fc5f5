/*
 * Corner flags with one bit per corner. Left 5 is TopLeft|BottomLeft, Top 3 is TopLeft|TopRight,
 * and All 15 covers all four corners.
 */
using System;

namespace Allabex.Core.MonoControls
{
    [Flags]
    public enum MonoCorners:int
    {
        None        = 0
        ,TopLeft     = 1
        ,TopRight    = 2
        ,BottomLeft  = 4
        ,BottomRight = 8
        ,Left        = 5
        ,Right       = 10
        ,Top         = 3
        ,Bottom      = 12
        ,All         = 15 






        }
}
