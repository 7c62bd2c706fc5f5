using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.Views.UI
{
    /// <summary>
    /// The drop-down calendar of a date field: tells which date was picked.
    /// </summary>
    public interface ICalendarComboView : IBaseView
    {
        event ViewEventHandler<ICalendarComboView, SelectDateCalendarEventArgs> CalendarSelectDate;
    }
}
