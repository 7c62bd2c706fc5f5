using System;
using System.Data;

namespace Allabex.Budget.Views.Events
{
    /// <summary>
    /// The dictionary of closing levels is called with the levels the view knows.
    /// </summary>
    public class LockedDayDictionaryCallEventArgs : EventArgs
    {
        public LockedDayDictionaryCallEventArgs(DataTable levels)
        {
            Levels = levels;
        }

        public DataTable Levels { get; private set; }
    }
}
