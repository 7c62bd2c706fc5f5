using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// The view of the holiday calendar.
    /// </summary>
    public interface ICalendarView : IView
    {
    }
}
