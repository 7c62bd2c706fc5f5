using System;
using System.Collections.Generic;

namespace Allabex.Budget.Views.Events
{
    /// <summary>
    /// The account's day is to be opened or closed ("open"/"close") for the users (their UIDs).
    /// </summary>
    public class LockedDayForUserSaveChangesEventArgs : EventArgs
    {
        public LockedDayForUserSaveChangesEventArgs(string account, DateTime date, string mode, List<string> uids)
        {
            Account = account;
            Date = date;
            Mode = mode;
            UIDs = uids;
        }

        public string Account { get; private set; }

        public DateTime Date { get; private set; }

        public string Mode { get; private set; }

        public List<string> UIDs { get; private set; }
    }
}
