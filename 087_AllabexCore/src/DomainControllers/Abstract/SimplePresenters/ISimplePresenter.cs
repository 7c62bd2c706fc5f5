using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// A simple presenter as the helpers of the screens see it: its view, model, data source and
    /// view context, and the background operations it runs in that context.
    /// </summary>
    public interface ISimplePresenter
    {
        IView View { get; }

        ISimpleModel SimpleModel { get; }

        DataSource DataSource { get; }

        ViewContext ViewContext { get; }

        /// <summary>Starts the operation <paramref name="command"/> builds, in the presenter's view context, showing <paramref name="title"/>.</summary>
        void BeginBackgroundCommand(string title, BghBuilder command);

        /// <summary>
        /// Starts the operation <paramref name="command"/> builds, in the presenter's view context changed by
        /// <paramref name="viewContextOverride"/> (null: as it is), showing <paramref name="title"/>.
        /// </summary>
        void BeginBackgroundCommand(string title, BghBuilder command, ViewContext.OverrideProperties viewContextOverride);

        void BeginOpen();

        /// <summary>
        /// Starts opening the presenter with <paramref name="viewState"/>, its view context changed by
        /// <paramref name="viewContextOverride"/> (null: kept).
        /// </summary>
        void BeginOpen(Allabex.Core.Views.ViewStates.IViewState viewState, ViewContext.OverrideProperties viewContextOverride);

        /// <summary>
        /// Loads the presenter's outcome again in the background; the handle is set when it has been reloaded.
        /// </summary>
        System.Threading.EventWaitHandle BeginReload();
    }
}
