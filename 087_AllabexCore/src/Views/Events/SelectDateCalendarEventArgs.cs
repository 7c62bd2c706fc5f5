using System;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// A date was picked in a calendar: the date and the object the calendar was opened for.
    /// </summary>
    public class SelectDateCalendarEventArgs : EventArgs
    {
        public DateTime SelectDate { get; set; }

        public object Source { get; set; }
    }
}
