/*
 * Declares the form rights screen. Its events carry the user's requests, such as loading rights,
 * group operations and saving, and its After methods are called back once a load or operation is
 * done.
 */
using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.User;

namespace Allabex.Svod.Views.UI.Admin
{
    /// <summary>
    /// View of the user form rights 2 screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IUserFormRightsView2 : IBaseSvodView
    {
        event ViewEventHandler<IUserFormRightsView2, UserGroupOperationEventArgs> GroupOperation;
        /// <summary>
        /// The three Load argument types below declare no members of their own, so these events
        /// pass no request data beyond the sender.
        /// </summary>
        event ViewEventHandler<IUserFormRightsView2, LoadReadOnlyRightsEventArgs> LoadReadOnlyRights;
        event ViewEventHandler<IUserFormRightsView2, LoadTaskReadOnlyRightsEventArgs> LoadTaskReadOnlyRights;
        event ViewEventHandler<IUserFormRightsView2, LoadTaskRightsEventArgs> LoadTaskRights;
        /// <summary>
        /// Carries LoadHierarchyRightsEventArgs: user, form, budget and organization links, a code
        /// and an IsFormRights flag.
        /// </summary>
        event ViewEventHandler<IUserFormRightsView2, LoadHierarchyRightsEventArgs> OpenHierarchyRights;
        event ViewEventHandler<IUserFormRightsView2, EventArgs> SaveFormChanges;
        event ViewEventHandler<IUserFormRightsView2, EventArgs> SetEdit;

        /// <summary>
        /// Receives only the operation code, not the original UserGroupOperationEventArgs.
        /// </summary>
        void AfterGroupOperation(string operationCode);
        void AfterLoadActualRights();
        void AfterLoadTaskActualRights();
        void AfterLoadTaskRights();
    }
}
