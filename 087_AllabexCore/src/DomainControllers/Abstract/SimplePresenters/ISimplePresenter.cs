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

        /// <summary>Starts the operation <paramref name="builder"/> builds, in the presenter's view context, showing <paramref name="message"/>.</summary>
        void BeginBackgroundCommand(string message, BghBuilder builder);

        void BeginOpen();

        /// <summary>
        /// Loads the presenter's outcome again in the background; the handle is set when it has been reloaded.
        /// </summary>
        System.Threading.EventWaitHandle BeginReload();
    }
}
