using Allabex.Core.Views.ViewStates;

namespace Allabex.Budget.Views.ViewStates
{
    /// <summary>
    /// The images are shown for drafts of documents (the button to mark a draft is offered otherwise).
    /// </summary>
    public class PrimaryImageViewState : IViewState
    {
        public bool DocumentDraft { get; set; }
    }
}
