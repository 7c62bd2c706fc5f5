using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.SystemJournal
{
    /// <summary>
    /// The editor of the event journal's modes, events and bands (shown inside the settings screen).
    /// </summary>
    public interface ISystemJournalEditorView : IView, IActivateSaveButton
    {
        /// <summary>Something was edited: the settings screen must allow saving.</summary>
        event ViewEventHandler<ISystemJournalEditorView, ViewEventArgs> ActivateSaveButtonEvent;
    }
}
