/*
 * The contract between the user list screen and its presenter: eight events the view raises, and
 * two methods through which the presenter hands back system users as a DataTable and delete
 * results as a DataSet.
 */
using System.Data;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.User
{
    /// <summary>
    /// View of the user list screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUserListView : IView
    {
        event ViewEventHandler<IUserListView, ViewEventArgs> BatchCreation;
        event ViewEventHandler<IUserListView, ClearUserRightsEventArgs> ClearRights;
        event ViewEventHandler<IUserListView, EditBaseDictionaryEntityArgs> EditUser;
        event ViewEventHandler<IUserListView, UsersGroupOperationEventArgs> GroupOperation;
        /// <summary>
        /// Users are named here by login strings, while ClearRights and GroupOperation name them by
        /// integer user links.
        /// </summary>
        event ViewEventHandler<IUserListView, KillUseresEventArgs> KillUsers;
        event ViewEventHandler<IUserListView, ViewEventArgs> OpenShedule;
        event ViewEventHandler<IUserListView, ViewEventArgs> ShowSystemUsers;
        event ViewEventHandler<IUserListView, ViewEventArgs> SynchronizeUserList;

        void AfterLoadSystemUsers(DataTable dt);
        void ShowDeleteResult(DataSet value);
    }
}
