using System;

namespace Allabex.Meta.Views
{
    /// <summary>
    /// A calendar is asked for under a date box: where to show it (screen point), the date it starts
    /// at and the box the picked date goes to.
    /// </summary>
    public class ShowCalendarEventArgs : EventArgs
    {
        public int X { get; set; }

        public int Y { get; set; }

        public DateTime Date { get; set; }

        public object Source { get; set; }
    }
}
