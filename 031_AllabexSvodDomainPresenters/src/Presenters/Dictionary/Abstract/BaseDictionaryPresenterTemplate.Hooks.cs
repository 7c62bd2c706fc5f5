namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract
{
    using System.Linq;
    using System.Timers;

    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.Views.Abstract.Frame;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Svod.DomainModels.Dictionary.Abstract;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
    using Allabex.Svod.DomainPresenters.Presenters.EOD;
    using Allabex.Svod.Views.UI.Abstract;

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
            ((IBaseSvodView)View).ShowPlainText("Ошибки при загрузке данных", string.Join(System.Environment.NewLine, errors));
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
        /// Whether the list is drawn part by part while it loads; heirs that draw so say true.
        /// </summary>
        public virtual bool IsProgressiveDraw()
        {
            return false;
        }
    }
}
