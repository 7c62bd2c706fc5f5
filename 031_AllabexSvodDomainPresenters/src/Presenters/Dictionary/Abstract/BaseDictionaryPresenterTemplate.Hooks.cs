namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract
{
    using System.Linq;
    using System.Timers;

    using Allabex.Core.Data;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.DomainModels.Storage;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Views.Abstract.Frame;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.Objects;
    using Allabex.Svod.DomainModels.Dictionary.Abstract;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
    using Allabex.Svod.DomainPresenters.Presenters.EOD;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;

    /// <summary>
    /// The hooks of the list template that its heirs override: export and import of the list, the
    /// errors of a load from Excel, the grid helpers, the opening timer and the progressive draw.
    /// </summary>
    public partial class BaseDictionaryPresenterTemplate<TViewInterface, TModel>
    {
        /// <summary>
        /// Exports the checked records of the list: opens the export dialog of the dictionary.
        /// </summary>
        public virtual void OnExport(BaseSvodExportEventArgs args)
        {
            var identifier = new BaseDictionaryExportIdentifier2(SimpleModel.EntityID.Value) { Links = args.CheckedItems };
            this.ResolveSimplePresenter<BaseDictionaryExportPresenter2>(identifier, new FrameContext(FrameType.Dialog)).BeginOpen();
        }

        /// <summary>
        /// Imports records into the list: opens the import dialog.
        /// </summary>
        public virtual void OnImport(BaseSvodImportEventArgs args)
        {
            this.ResolveSimplePresenter<BaseDictionaryImportPresenter>(new FrameContext(FrameType.Dialog)).BeginOpen();
        }

        /// <summary>
        /// Shows the rows of a load from Excel that were not saved, each with its error text.
        /// </summary>
        protected virtual void ShowLoadResultErrors(LoadingDataFromExcelResult loadResult)
        {
            var errors = loadResult.Statuses.Where(s => !string.IsNullOrEmpty(s.Value)).Select(s => string.Format("{0}: {1}", s.Key, s.Value));
            View.ShowPlainText("Ошибки при загрузке данных", string.Join(System.Environment.NewLine, errors));
        }

        /// <summary>
        /// Hooks the events of the view's grid helpers once the view is built (heirs with grids).
        /// </summary>
        protected virtual void SubscribeToGridHelperEvents()
        {
        }

        protected virtual void UnsubscribeFromGridHelperEvents()
        {
        }

        /// <summary>
        /// The opening timer ticked (<see cref="CreateTimer"/>); heirs show the progress of the opening.
        /// </summary>
        public virtual void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
        }

        /// <summary>
        /// Whether the list is drawn part by part while it loads: when it was opened so (<see cref="BeginProgressiveOpen"/>);
        /// heirs that always draw so say true.
        /// </summary>
        public virtual bool IsProgressiveDraw()
        {
            return m_progressiveOpen;
        }

        private bool m_progressiveOpen;

        /// <summary>
        /// Opens the list as <c>BeginOpen</c> does (with <paramref name="viewState"/>), drawn part by part while it loads.
        /// </summary>
        public void BeginProgressiveOpen(Allabex.Core.Views.ViewStates.IViewState viewState = null)
        {
            m_progressiveOpen = true;
            BeginOpen(viewState);
        }

        /// <summary>
        /// The rows are marked: the grid is redrawn as <paramref name="refreshGridState"/> says and told through its callback.
        /// </summary>
        public virtual void MarkDataTableCompleted(BatchCheckedEventArgs e, RefreshGridState refreshGridState)
        {
            View.RefreshGrid(refreshGridState);
            if (e.BatchCheckCallback != null)
            {
                e.BatchCheckCallback(null);
            }
        }

        /// <summary>
        /// The total the grid asked for is computed: a successful run hands it to the grid's request.
        /// </summary>
        private static void SummaryValueComplete(CompleteState completeState, SummaryValueRequestedEventArgs e, object summaryValue)
        {
            if (completeState == CompleteState.Success)
            {
                e.SummaryValue = summaryValue;
            }
        }

        /// <summary>
        /// Reloads the open list of the entity <paramref name="entityId"/> on <paramref name="dataSource"/> shown by a presenter of this
        /// template's type, as <see cref="TryReloadOpenedPresenter{TPresenter, T1, T2}(DataSource, string, ViewContext)"/> does; nothing
        /// when none is open.
        /// </summary>
        public static void TryReloadOpenedPresenter(DataSource dataSource, string entityId)
        {
            TryReloadOpenedPresenter<BaseDictionaryPresenterTemplate<TViewInterface, TModel>, TModel, TViewInterface>(dataSource, entityId, null);
        }

        /// <summary>
        /// Reloads the list of the entity over the data source when a screen shows it and its data is
        /// loaded (a list never loaded stays as it is): it is shown as <paramref name="viewContext"/>
        /// shows views (null: activated).
        /// </summary>
        public static void TryReloadOpenedPresenter<TPresenter, T1, T2>(DataSource dataSource, string entityId, ViewContext viewContext)
            where TPresenter : BaseDictionaryPresenterTemplate<T2, T1>
            where T1 : IDictionaryModel
            where T2 : IBaseDictionaryView
        {
            var presenter = ModelSeeker.FindModelKeys<IDictionaryModel>(key => Equals(key.DataSource, dataSource), entityId)
                .Select(DomainProvider.GetOpenedPresenter<TPresenter>)
                .FirstOrDefault(p => p != null);
            if (presenter == null || presenter.SimpleModel == null || presenter.Outcome == null)
            {
                return;
            }

            presenter.BeginReload(new ViewContext.OverrideProperties
            {
                ViewShowMode = viewContext != null ? viewContext.ViewShowMode : ViewShowMode.Activate
            });
        }

        /// <summary>
        /// Hands the values <paramref name="selectedValues"/> picked on this screen to the screen that asked for them
        /// (the relation of <paramref name="modifyingContext"/>).
        /// </summary>
        protected void DoSelected(Allabex.Core.DomainModels.Abstract.BaseSelectModifyingContext modifyingContext, Allabex.Core.Collections.DictionaryList selectedValues)
        {
            throw new System.NotSupportedException("How a screen hands its picked values to the screen that asked for them is shown in no part");
        }

        /// <summary>
        /// Takes the screen away from the open screens (it closes).
        /// </summary>
        protected void RemoveFromOutcomes()
        {
            Close();
        }
    }
}
