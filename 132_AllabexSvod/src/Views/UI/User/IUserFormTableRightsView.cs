using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.User
{
    /// <summary>
    /// View of the user form table rights screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUserFormTableRightsView : IView
    {
        event ViewEventHandler<IUserFormTableRightsView, ViewEventArgs> ExportChanges;
        event ViewEventHandler<IUserFormTableRightsView, UserGroupOperationEventArgs> GroupOperation;

        void AfterGroupOperation(string operationCode);
    }
}
