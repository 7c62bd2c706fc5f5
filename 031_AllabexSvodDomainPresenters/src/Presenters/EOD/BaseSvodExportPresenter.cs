/*
 * Abstract base for export presenters that routes the view's DoExportAsync event to the abstract
 * DoExportAsync. Subclasses implement the export, and the handler passes on the event's
 * CheckedItems and cancellation token. The handler is attached after the base subscriptions and
 * detached before the base unsubscriptions, mirroring the order.
 */
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    /// <summary>
    /// Абстрактный класс экспортного Presenter'а для ЕОД.
    /// </summary>
    /// <typeparam name="TViewInterface">Интерфейс представления, производный от интерфейса представления формы экспортирования.</typeparam>
    /// <typeparam name="TModel">Тип модели, реализующий интерфейс асинхронной модели.</typeparam>
    public abstract class BaseSvodExportPresenter<TViewInterface, TModel> : BaseSvodPresenter<TViewInterface, TModel>
        where TViewInterface : IBaseDoExportView
        where TModel : class, IAsyncModel
    {
        /// <summary>
        /// Holds the opener passed to the constructor; it is null when none is given, as
        /// CsrFilterExportPresenter does.
        /// </summary>
        protected readonly IFileOpener FileOpener;

        /// <summary>
        /// Выполнить экспорт.
        /// </summary>
        public abstract Task DoExportAsync(List<int> checkedItems, CancellationToken cancellationToken);

        protected BaseSvodExportPresenter(SvodPresenterDeps<TViewInterface, TModel> deps, IFileOpener fileOpener = null)
            : base(deps)
        {
            FileOpener = fileOpener;
        }

        protected override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.DoExportAsync += View_DoExportAsync;
        }

        protected override void UnsubscribeFromViewEvents()
        {
            View.DoExportAsync -= View_DoExportAsync;

            base.UnsubscribeFromViewEvents();
        }

        #region Internal methods

        /// <summary>
        /// Returning the subclass task lets the view await the whole export rather than just its
        /// start.
        /// </summary>
        private Task View_DoExportAsync(IBaseDoExportView sender, BaseSvodExportEventArgs args, CancellationToken cancellationToken)
        {
            return DoExportAsync(args.CheckedItems, cancellationToken);
        }

        #endregion
    }
}
