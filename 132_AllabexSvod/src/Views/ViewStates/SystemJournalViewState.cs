using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// The state the system journal view opens with.
    /// </summary>
    public class SystemJournalViewState : IViewState
    {
        public string Text { get; set; }
    }
}
