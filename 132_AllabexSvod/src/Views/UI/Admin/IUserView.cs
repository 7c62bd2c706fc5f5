/*
 * Declares the user card screen. Its events ask for rights, organization access, budget hierarchy
 * versions and journal data. Its After methods, some synchronous and some returning Task, are
 * called back with the results. It also exposes container and edit-state controls and column
 * settings.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.User;

namespace Allabex.Svod.Views.UI.Admin
{
    /// <summary>
    /// View of the user screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUserView : IBaseSvodView, IDataActualizationView, IActivateSaveButton
    {
        /// <summary>
        /// Shares SavingViewEventArgs with RejectEditRequest below, so a handler that serves both
        /// events tells them apart only by which event fired.
        /// </summary>
        event ViewEventHandler<IUserView, SavingViewEventArgs> ApproveEditRequest;
        /// <summary>
        /// An async event; its counterpart callback is AfterBackgroundOperationAsync, which takes a
        /// cancellation token.
        /// </summary>
        event AsyncViewEventHandler<IUserView, ObjectGroupOperationEventArgs> BackgroundOperationAsync;
        event ViewEventHandler<IUserView, UserGroupOperationEventArgs> GroupOperation;
        event ViewEventHandler<IUserView, ViewEventArgs> LoadActualOrganizationAccess;
        event ViewEventHandler<IUserView, LoadBudgetHierarchyVersionEventArgs> LoadBudgetHierarchyVersion;
        event ViewEventHandler<IUserView, ViewEventArgs> LoadDictionaryActualRights;
        event ViewEventHandler<IUserView, ViewEventArgs> LoadDictionaryRights;
        event ViewEventHandler<IUserView, ViewEventArgs> LoadOrganizationAccess;
        event ViewEventHandler<IUserView, ViewEventArgs> LoadSavedFormStatusChangeActualRights;
        event ViewEventHandler<IUserView, ViewEventArgs> LoadSavedFormStatusChangeRights;
        event AsyncViewEventHandler<IUserView, OpenUsersListEventArgs> OpenHierarchyRightsAsync;
        event ViewEventHandler<IUserView, OpenUserSystemJournalEventArgs> OpenSystemJournal;
        event ViewEventHandler<IUserView, SavingViewEventArgs> RejectEditRequest;

        void ActivateSaveButton();
        System.Threading.Tasks.Task AfterBackgroundOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken);
        void AfterGroupOperation(string operationCode);
        void AfterLoadActualOrganizationAccess();
        /// <summary>
        /// Synchronous form that takes the versions table, the tree table and a version link.
        /// </summary>
        void AfterLoadBudgetTree(DataTable versions, DataTable tree, int versionLink);
        /// <summary>
        /// Async form whose parameters are named for a main and a filter table and a selected node,
        /// not versions.
        /// </summary>
        System.Threading.Tasks.Task AfterLoadBudgetTreeAsync(DataTable mainDataTable, DataTable filterDataTable, int selectedNodeId, CancellationToken cancellationToken);
        void AfterLoadDictionaryActualRights();
        void AfterLoadDictionaryRights();
        /// <summary>
        /// Unlike the other Task-returning members here, it takes no cancellation token.
        /// </summary>
        System.Threading.Tasks.Task AfterLoadGroupRightTreeAsync(DataTable item1, int historyLink);
        void AfterLoadOrganizationAccess();
        void AfterLoadSavedFormStatusChangeActualRights();
        void AfterLoadSavedFormStatusChangeRights();
        System.Threading.Tasks.Task CloseViewAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Pairs with RestoreContainer below.
        /// </summary>
        void MakeContainerTransparent();
        /// <summary>
        /// The tab is typed as object, so any value compiles here.
        /// </summary>
        void RemoveSaveButtonHandler(object tabUser);
        void RestoreContainer();
        void SetEditState();
        /// <summary>
        /// Takes values keyed by int and returns a plain object, so callers must cast the result.
        /// </summary>
        object UpdateColumnSettings(Dictionary<int, object> keyValues);
    }
}
