using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.ViewContext;

namespace Allabex.Core.DomainControllers.Abstract.SimplePresenters
{
    /// <summary>
    /// Background commands a presenter runs in another screen's view context (e.g. a report table's command in its
    /// report's context).
    /// </summary>
    public static class SimplePresenterBackgroundCommandExtensions
    {
        /// <summary>
        /// Starts the operation <paramref name="command"/> builds in <paramref name="viewContext"/> (null: the presenter's
        /// own), showing <paramref name="title"/>.
        /// </summary>
        public static void BeginBackgroundCommand(this SimplePresenter presenter, string title, BghBuilder command, ViewContext viewContext)
        {
            command.Build(viewContext ?? presenter.ViewContext, null).ExecuteOperation(title);
        }
    }
}
