namespace Allabex.Core.Views.ViewStates
{
    /// <summary>
    /// State of the holiday calendar view.
    /// </summary>
    public class CalendarViewState : IViewState
    {
    }
}
