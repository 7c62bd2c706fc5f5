using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.Admin
{
    /// <summary>
    /// View of the user 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUserView2 : IBaseSvodView, IActivateSaveButton
    {
        event ViewEventHandler<IUserView2, ObjectGroupOperationEventArgs> BackgroundOperation;
        event ViewEventHandler<IUserView2, OpenUsersListEventArgs> OpenHierarchyRights;

        void AfterBackgroundOperation(ObjectGroupOperationEventArgs args);
        void AfterLoadBudgetTree(DataTable versions, DataTable tree, int versionLink);
    }
}
