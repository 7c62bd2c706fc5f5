using Allabex.Core.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.Selection
{
    /// <summary>
    /// The editor of a selection, as the selection list, the report navigation and the desktop open it.
    /// The editor's screen (its view, model and the saving of a selection) is shown in no part, so opening
    /// it refuses.
    /// </summary>
    public static class SelectionEditPresenter
    {
        /// <summary>
        /// Opens the selection <paramref name="link"/> (a copy of <paramref name="copyLink"/> when given) with
        /// <paramref name="viewState"/>, on the RPN database when <paramref name="isRpn"/>.
        /// </summary>
        public static void OpenSelection(DataSource dataSource, int link, int? copyLink, IViewState viewState, bool isRpn = false)
        {
            throw new System.NotSupportedException("The selection editor (its screen, model and how a selection is saved) is shown in no part.");
        }
    }
}
