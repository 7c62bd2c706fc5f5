using System;

namespace Allabex.Budget.Views.Events
{
    /// <summary>
    /// Another account was chosen: its closed days of the month (or of the day) are to be read.
    /// </summary>
    public class LockedDayAccountChangedEventArgs : EventArgs
    {
        public LockedDayAccountChangedEventArgs(string account)
        {
            Account = account;
        }

        public string Account { get; private set; }

        public int Month { get; set; }

        public DateTime Date { get; set; }
    }
}
