using System;
using System.Collections.Generic;

namespace Allabex.Budget.Views.Events
{
    /// <summary>
    /// The save of closed days stopped by locks, handed back to go on: the same request as in
    /// LockedDayLocksViewState.
    /// </summary>
    public class LockedDayLocksContinueSaveEventArgs : EventArgs
    {
        public bool SavePeriod { get; set; }

        public object[][] Changes { get; set; }

        public DateTime Date { get; set; }

        public int Month { get; set; }

        public string Account { get; set; }

        public string Mode { get; set; }

        public List<string> UIDs { get; set; }

        public bool Enabled { get; set; }

        public string ObjectCode { get; set; }

        public int Level { get; set; }
    }
}
