using Allabex.Core.Multithreading;

namespace Allabex.Core.DomainControllers.Abstract.Presenters
{
    /// <summary>
    /// The background operations a presenter known only as <see cref="IPresenter"/> runs in its view context.
    /// </summary>
    public static class PresenterBackgroundExtensions
    {
        /// <summary>
        /// Starts the operation <paramref name="command"/> builds in the presenter's view context, showing <paramref name="title"/>
        /// (as the simple presenters start theirs).
        /// </summary>
        public static void BeginBackgroundCommand(this IPresenter presenter, string title, BghBuilder command)
        {
            command.Build(presenter.ViewContext, null).ExecuteOperation(title);
        }

        /// <summary>
        /// Starts the operation as <see cref="BeginBackgroundCommand(IPresenter, string, BghBuilder)"/> does, the presenter's
        /// view context first changed by <paramref name="viewContextOverride"/> (null: kept).
        /// </summary>
        public static void BeginBackgroundCommand(this IPresenter presenter, string title, BghBuilder command,
            Allabex.Core.Views.Abstract.ViewContext.ViewContextOverride viewContextOverride)
        {
            if (viewContextOverride != null && presenter.ViewContext != null)
                viewContextOverride.ApplyTo(presenter.ViewContext);
            presenter.BeginBackgroundCommand(title, command);
        }
    }
}
