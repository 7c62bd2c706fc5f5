using System;
using System.Collections.Generic;

namespace Allabex.Core.Views.Events
{
    /// <summary>
    /// The user saves (or resets) the holiday calendar.
    /// </summary>
    public class SaveCalendarEventArgs : EventArgs
    {
        /// <summary>
        /// The years to save or reset (null: those changed).
        /// </summary>
        public List<int> Years { get; set; }
    }
}
