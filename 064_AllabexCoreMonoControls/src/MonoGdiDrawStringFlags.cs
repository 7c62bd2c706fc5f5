/*
 * Flags steering text drawing, one bit each from 1 to 64. GDI 8 and GDIPlus 4 are separate bits,
 * so a mask can carry either or both.
 */
using System   ;

namespace Allabex.Core.MonoControls
{
    [ Flags ]
    public enum MonoGdiDrawStringFlags : int
    {
     None          = 0
     ,DirectionVertical   = 1
     ,IsPrinting          = 2
     ,GDIPlus             = 4
     ,GDI                 = 8
     ,NoPadding           = 16
     ,Themed              = 32
     ,ThemedWithGlow      = 64

    }
}
