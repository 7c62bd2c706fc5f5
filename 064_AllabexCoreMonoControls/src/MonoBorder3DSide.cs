/*
 * Flags naming the sides of a 3D border. All is 2063, which is Left 1 + Top 2 + Right 4 + Bottom 8
 * + Middle 2048.
 */
using System;

namespace Allabex.Core.MonoControls
{
    [ Flags ]
    public enum MonoBorder3DSide : int
    {
      All    = 2063
     ,Bottom = 8
     ,Left   = 1
     ,Middle = 2048
     ,Right  = 4
     ,Top    = 2
      ,None   = 0
      ,NoBorder = None
    }
}
