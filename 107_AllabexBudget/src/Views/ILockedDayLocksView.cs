using System;
using Allabex.Budget.Views.Events;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The sessions that block saving closed days (LockedDayLocksViewState): the save goes on only once
    /// no lock is left.
    /// </summary>
    public interface ILockedDayLocksView : IBaseView
    {
        /// <summary>The locks are to be read again.</summary>
        event ViewEventHandler<ILockedDayLocksView, EventArgs> LockUpdate;

        /// <summary>No lock is left: the save goes on with the request it was stopped at.</summary>
        event ViewEventHandler<ILockedDayLocksView, LockedDayLocksContinueSaveEventArgs> ContinueSave;

        /// <summary>The user gave up the save.</summary>
        event ViewEventHandler<ILockedDayLocksView, EventArgs> CancelSave;
    }
}
