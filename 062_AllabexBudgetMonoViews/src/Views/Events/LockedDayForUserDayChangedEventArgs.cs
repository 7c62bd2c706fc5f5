using System;

namespace Allabex.Budget.Views.Events
{
    /// <summary>
    /// Another day was chosen: the users for whom the account's day is open are to be read.
    /// </summary>
    public class LockedDayForUserDayChangedEventArgs : EventArgs
    {
        public LockedDayForUserDayChangedEventArgs(string account, DateTime date)
        {
            Account = account;
            Date = date;
        }

        public string Account { get; private set; }

        public DateTime Date { get; private set; }
    }
}
