using System;

namespace Allabex.ApplicationUpdate.Mono.Scheduler
{
    /// <summary>
    /// A scheduled task is due: when it was due.
    /// </summary>
    public class ScheduleTaskExecuteEventArgs : EventArgs
    {
        public ScheduleTaskExecuteEventArgs(DateTime time)
        {
            Time = time;
        }

        public DateTime Time { get; private set; }
    }
}
