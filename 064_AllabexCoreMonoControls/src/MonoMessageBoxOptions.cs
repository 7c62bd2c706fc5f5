/*
 * Message box option flags. No member is 0, so a zero value means no option is set and has no
 * name.
 */
using System;

namespace Allabex.Core.MonoControls
{
    [Flags]
    public enum MonoMessageBoxOptions
    {
       DefaultDesktopOnly       = 131072
       ,RightAlign               = 524288
       ,RtlReading               = 1048576
       ,ServiceNotification      = 2097152
    }
}
