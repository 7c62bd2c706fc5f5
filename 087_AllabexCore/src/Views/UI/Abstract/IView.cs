using Allabex.Core.Views.Events;
using Allabex.Core.DomainModels;
using Allabex.Core.Views.ViewStates;

using ViewContext = Allabex.Core.Views.Abstract.ViewContext.ViewContext;

namespace Allabex.Core.Views.UI.Abstract
{
    /// <summary>
    /// A view of the user interface as its presenter drives it: it is given its context and what
    /// it shows, loaded (drawn) with a view state, shown, refreshed and closed; it sends its
    /// presenter commands through <see cref="CallHandler"/>.
    /// </summary>
    public interface IView
    {
        event ViewEH CallHandler;

        /// <summary>
        /// Where and how the view is shown.
        /// </summary>
        ViewContext ViewContext { get; set; }

        bool IsInitialized { get; set; }

        /// <summary>
        /// What the view shows.
        /// </summary>
        IOutcomeInfo OutcomeInfo { get; set; }

        string Caption { get; set; }

        /// <summary>
        /// Sets the view up once it is made.
        /// </summary>
        void Configure();

        /// <summary>
        /// Draws the view with <paramref name="viewState"/> before it is shown.
        /// </summary>
        void LoadView(IViewState viewState);

        void ShowView(IViewState viewState);

        void RefreshView(IViewState viewState);

        void CloseView();
    }
}
