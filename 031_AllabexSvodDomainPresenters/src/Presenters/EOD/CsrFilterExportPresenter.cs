/*
 * Exports CSR filters by running the model's Export2Async over the identifier's Links under a
 * progress caption in the view context. It then clears the temp folder and lets the view show the
 * error protocol or close. This presenter has no web-application branch, and whatever the export
 * returns is discarded.
 */
using Allabex.Core.Views.Multithreading;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class CsrFilterExportPresenter : BaseSvodExportPresenter<ICsrFilterExportView, CsrFilterExportModel>
    {
        public CsrFilterExportPresenter(SvodPresenterDeps<ICsrFilterExportView, CsrFilterExportModel> deps) : base(deps)
        {
        }

        public override async Task DoExportAsync(List<int> checkedItems, CancellationToken cancellationToken)
        {
            try
            {
                BaseDictionaryExportIdentifier identifier = Model.OutcomeIdentifier;
                await TaskBuilder
                    .FromAsync(async (p, ct) => await Model.Export2Async(identifier.Links, p, ct))
                    .RunInViewContext(ViewContext, "Экспорт фильтров ЦСР...");

                Model.ClearTempFolder();
                await View.ShowExportProtocolOrCloseAsync(Model.ErrorProtocol, identifier.DirectotyToSave, cancellationToken);
            }
            catch (Exception ex)
            {
                // The temp folder is cleared whether the export succeeds or fails; the error is
                // saved and shown rather than rethrown.
                Model.ClearTempFolder();
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }
    }
}
