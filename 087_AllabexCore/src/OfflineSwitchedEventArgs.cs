/*
 * Event data with one flag, IsOffline, set once by the constructor.
 */
using System;

namespace Allabex.Core
{
    public class OfflineSwitchedEventArgs : EventArgs
    {
        public OfflineSwitchedEventArgs(bool isOffline)
        {
            IsOffline = isOffline;
        }

        public bool IsOffline { get; private set; }
    }
}
