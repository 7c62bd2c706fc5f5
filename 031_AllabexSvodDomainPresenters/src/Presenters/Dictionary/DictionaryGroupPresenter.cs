/*
 * Adds export and import handling to the dictionary group form. The Export and Import handlers are
 * attached after the base subscriptions and detached before the base unsubscribes, so every
 * subscribe must be matched by an unsubscribe or handlers run twice. Import opens a report-group
 * import presenter in a modal frame. Export passes the checked items, the data source and the
 * model's entity ID to a shared export utility.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    using Allabex.Svod.Views.UI.Dictionary;
    using Allabex.Svod.Views.UI.Report;

    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.Identifiers;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.Abstract.Frame;
    using Allabex.Svod.Views.UI.Abstract;

    public class DictionaryGroupPresenter : BaseSvodSimplePresenter<IDictionaryGroupView, Allabex.Svod.DomainModels.Dictionary.DictionaryGroupModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
       
            View.Export += View_Export;
            View.Import += View_Import;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.Export -= View_Export;
            View.Import -= View_Import;

            base.UnsubscribeFromViewEvents();
        }

        void View_Import(IBaseImportView sender, BaseSvodImportEventArgs args)
        {
            // The import presenter is resolved with a modal frame context and opened
            // asynchronously; this handler does not wait for it.
            var importPresenter = this.ResolveSimplePresenter<Report.ReportGroupImportPresenter>(new FrameContext(FrameType.Modal));
            importPresenter.BeginOpen();
        }

        void View_Export(IBaseExportView sender, BaseSvodExportEventArgs args)
        {
            var checkedItems = args.CheckedItems;
            // The entity ID is passed in string form together with the current data source.
            BaseSvodPresenterUtils.ExportSystemDictionary(this.DataSource, this.SimpleModel.EntityID.ToSafeString(), checkedItems);
        }
    }
}
