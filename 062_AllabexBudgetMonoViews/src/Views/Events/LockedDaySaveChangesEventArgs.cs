using System;

namespace Allabex.Budget.Views.Events
{
    /// <summary>
    /// The days to close or open: one change (day, state, level) each for the account of the month, or,
    /// for a period (SavePeriod), the accounts marked with the mode "close"/"open" and the level.
    /// </summary>
    public class LockedDaySaveChangesEventArgs : EventArgs
    {
        public LockedDaySaveChangesEventArgs(object[][] changes)
        {
            Changes = changes;
        }

        public object[][] Changes { get; private set; }

        public string Account { get; set; }

        public int Month { get; set; }

        public bool SavePeriod { get; set; }

        public string Mode { get; set; }

        public int Level { get; set; }
    }
}
