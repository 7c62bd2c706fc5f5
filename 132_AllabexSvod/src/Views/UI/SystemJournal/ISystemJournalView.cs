using Allabex.Core.Views.Events;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.SystemJournal
{
    /// <summary>
    /// View of the system journal screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface ISystemJournalView : IView
    {
        event ViewEventHandler<ISystemJournalView, SystemJournalPageLoadEventArgs> LoadPage;
        event ViewEventHandler<ISystemJournalView, OpenSystemJournalSettingsEventArgs> OpenSettings;
    }
}
