using System;
using Allabex.Core.DomainObjects;

namespace Allabex.Core.Views.ViewStates
{
    /// <summary>
    /// What the drop-down calendar shows: the calendar, the date to start on, whether it has a
    /// title, and the object it is opened for (given back with the picked date).
    /// </summary>
    public class CalendarComboViewState : IViewState
    {
        public CalendarOutcome CalendarOutcome { get; set; }

        public DateTime Date { get; set; }

        public bool ShowTitle { get; set; }

        public object Source { get; set; }
    }
}
