using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The view of the holiday calendar: the user saves the days changed or resets a year to its
    /// default days.
    /// </summary>
    public interface ICalendarView : IBaseView
    {
        event ViewEventHandler<ICalendarView, SaveCalendarEventArgs> CalendarSave;

        event ViewEventHandler<ICalendarView, SaveCalendarEventArgs> CalendarReset;

        void UpdateAfterSave();

        void UpdateAfterReset();
    }
}
