/*
 * Base event data for desktop alert events, holding a window info object that the internal
 * constructor requires to be non-null.
 */
using System;

namespace Allabex.Core.MonoControls.Misc
{
    public class DesktopAlertEventArgsBase : EventArgs
    {
        public object WindowInfo { get; private set; }

        internal DesktopAlertEventArgsBase(object windowInfo)
        {
            if (windowInfo == null)
                throw new ArgumentNullException("windowInfo");
            WindowInfo = windowInfo;
        }
    }
}
