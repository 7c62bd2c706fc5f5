using System;

namespace Allabex.Core.Views.Events.EOD
{
    /// <summary>
    /// The import's event log is to be shown, in the mode given (the import view asks for 1 and 3).
    /// </summary>
    public class EventLogEodEventArgs : EventArgs
    {
        public EventLogEodEventArgs(int mode)
        {
            Mode = mode;
        }

        public int Mode { get; private set; }
    }
}
