using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// View of the compare report screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ICompareReportView : IView
    {
        object NavigationContainer { get; }
        object TaskListContainer { get; }
    }
}
