using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Schedule
{
    /// <summary>
    /// View of the planner result screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IPlannerResultView : IView
    {
    }
}
