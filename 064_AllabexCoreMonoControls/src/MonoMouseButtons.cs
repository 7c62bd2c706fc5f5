/*
 * Mouse button flags, one bit per button from Left 1048576 up to XButton2 16777216. They combine
 * with |, so Left|Right is 3145728, and None is 0.
 */
using System;

namespace Allabex.Core.MonoControls
{
    [Flags]
    public enum MonoMouseButtons :int
    {
         Left                    = 1048576
         ,Middle                 = 4194304
         ,None                   = 0
         ,Right                  = 2097152
         ,XButton1               = 8388608
         ,XButton2               = 16777216
    }
}
