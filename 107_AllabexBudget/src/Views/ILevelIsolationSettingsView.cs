using System;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// The isolation level of a document's closed days (LevelIsolationSettingsIdentifier), with the
    /// days to close again at the new level.
    /// </summary>
    public interface ILevelIsolationSettingsView : IBaseView
    {
        /// <summary>The new level changed: the days to close again are to be reloaded.</summary>
        event ViewEventHandler<ILevelIsolationSettingsView, EventArgs> Reload;

        /// <summary>The user saved the new level.</summary>
        event ViewEventHandler<ILevelIsolationSettingsView, EventArgs> SaveChanges;
    }
}
