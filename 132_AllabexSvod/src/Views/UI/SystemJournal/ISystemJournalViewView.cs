using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.Views.UI.SystemJournal
{
    /// <summary>
    /// View of the system journal view screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISystemJournalViewView : IBaseDictionaryView
    {
        event ViewEventHandler<ISystemJournalViewView, CleanSystemJournalEventArgs> CleanSystemJournal;

        object OnReloadOutcomeInfo();
    }
}
