using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;

namespace Allabex.Svod.Views.UI.Schedule
{
    /// <summary>
    /// View of the schedule edit screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IScheduleEditView : IView, Allabex.Svod.Views.UI.Abstract.IActivateSaveButton
    {
        event ViewEventHandler<IScheduleEditView, LoadBudgetHierarchyVersionEventArgs> LoadBudgetHierarchyVersion;

        void AfterLoadBudgetTree(DataTable versions, DataTable tree, int versionLink);
    }
}
