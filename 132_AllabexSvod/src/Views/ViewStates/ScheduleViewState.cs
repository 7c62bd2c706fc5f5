using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the schedule view opens with.
    /// </summary>
    public class ScheduleViewState : IViewState
    {
    }
}
