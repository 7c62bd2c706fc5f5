/*
 * The contract between the user form rights screen and its presenter: eight events the view raises
 * with request data, and five methods the presenter calls back to update the screen after loading
 * rights, after a group operation or to filter by a form link.
 */
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.User
{
    /// <summary>
    /// View of the user form rights screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUserFormRightsView : IView
    {
        /// <summary>
        /// The event data carries an operation code, columns, a value and tables;
        /// AfterGroupOperation takes an operation code string back.
        /// </summary>
        event ViewEventHandler<IUserFormRightsView, UserGroupOperationEventArgs> GroupOperation;
        event ViewEventHandler<IUserFormRightsView, LoadFormTablesEventArgs> LoadFormTables;
        event ViewEventHandler<IUserFormRightsView, LoadReadOnlyRightsEventArgs> LoadReadOnlyRights;
        event ViewEventHandler<IUserFormRightsView, LoadTaskReadOnlyRightsEventArgs> LoadTaskReadOnlyRights;
        event ViewEventHandler<IUserFormRightsView, LoadTaskRightsEventArgs> LoadTaskRights;
        event ViewEventHandler<IUserFormRightsView, ViewEventArgs> SaveFormChanges;
        event ViewEventHandler<IUserFormRightsView, ViewEventArgs> SetEdit;
        event ViewEventHandler<IUserFormRightsView, UpdateFormWritePermissionEventArgs> UpdateFormWritePermission;

        void AfterGroupOperation(string operationCode);
        void AfterLoadActualRights();
        void AfterLoadTaskActualRights();
        void AfterLoadTaskRights();
        void ApplyFilter(int formLink);
    }
}
