using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Planner
{
    /// <summary>
    /// View of the planning tasks screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IPlanningTasksView : IBaseDictionaryView
    {
    }
}
