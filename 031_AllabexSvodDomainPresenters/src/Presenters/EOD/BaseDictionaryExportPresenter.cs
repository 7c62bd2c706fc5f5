/*
 * Exports a base dictionary by choosing one of the model's three export methods from the
 * identifier's BaseDictionaryID. The chosen method runs through TaskBuilder with progress in the
 * view context, and the model's temp folder is cleared afterwards. In a web application, each
 * returned path goes to the file opener and the view closes. Otherwise, the view gets the model's
 * error protocol and the target directory. Any exception also clears the temp folder and is
 * reported through ExceptionUtils instead of being rethrown.
 */
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.EOD;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD
{
    public class BaseDictionaryExportPresenter : BaseSvodExportPresenter<IBaseDictionaryExportView, BaseDictionaryExportModel>
    {
        public BaseDictionaryExportPresenter(SvodPresenterDeps<IBaseDictionaryExportView, BaseDictionaryExportModel> deps, IFileOpener fileOpener) : base(deps, fileOpener)
        {
        }

        /// <summary>The caption the view gets when it opens (null: the view's own).</summary>
        public string ViewCaption { get; set; }

        public override async Task OnOpened(IViewState viewState, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The base opening runs first, so ViewCaption is applied after it; when ViewCaption is
            // null the view keeps its caption.
            await base.OnOpened(viewState, cancellationToken);
            if (ViewCaption != null)
                View.Caption = ViewCaption;
        }

        public override async Task DoExportAsync(List<int> checkedItems, CancellationToken cancellationToken)
        {
            try
            {
                BaseDictionaryExportIdentifier identifier = Model.OutcomeIdentifier;


                // All three model methods share this delegate signature. Every listed ID maps to
                // Export2Async, for example "DICTIONARY_RRO_ROS_2016". "DICTIONARY_ORG_1C" maps to
                // ExportOrg1CAsync, and any other ID, including null, falls through to
                // ExportAsync.
                Func<List<int>, IProgress<ProgressInfo>, CancellationToken, Task<List<string>>> func =
                    identifier.BaseDictionaryID switch
                    {
                        "DICTIONARY_UCHR" or
                        "DICTIONARY_BUDG" or
                        "NEWS_LIST_MODEL" or
                        "DICT_CSR_FILTER" or
                        "REPORT_GENERATOR" or
                        "DICTIONARY_ATTRIBUTE" or
                        "DICTIONARY_LIQ_FORMS" or
                        "DICTIONARY_RRO_MO_NPA" or
                        "DICTIONARY_RRO_SUB_NPA" or
                        "DICTIONARY_RRO_FED_NPA" or
                        "DICTIONARY_RRO_NPA_ZATO" or
                        "DICTIONARY_RRO_ROS_ZATO" or
                        "DICTIONARY_RRO_ROS_2015" or
                        "DICTIONARY_RRO_ROS_2016" or
                        "DICTIONARY_RRO_ROS_2018" or
                        "DICTIONARY_RRO_ROMO" or
                        "DICTIONARY_RRO_ROMO_2015" or
                        "DICTIONARY_RRO_ROMO_2016" or
                        "DICTIONARY_RRO_ROMO_2018" or
                        "DICTIONARY_RRO_ROS" or
                        "DICTIONARY_RRO_ROS_ZATO_2020" => Model.Export2Async,
                        "DICTIONARY_ORG_1C" => Model.ExportOrg1CAsync,
                        _ => Model.ExportAsync
                    };

                // The lambda forwards the checked ids together with the progress reporter and
                // token that TaskBuilder supplies; the result is the list of strings the export
                // returns.
                List<string> result = await TaskBuilder
                    .FromAsync(async (p, ct) => await func(checkedItems, p, ct))
                    .RunInViewContext(ViewContext, "Экспорт...");


                Model.ClearTempFolder();

                if (AppEnvironment.IsWebApplication)
                {
                    // With an empty result nothing is opened, but the view still closes.
                    if (result.Count > 0)
                    {
                        foreach (string item in result)
                        {
                            FileOpener.FileOpen(item);
                        }
                    }

                    await View.CloseViewAsync(cancellationToken);
                }
                else
                {
                    await View.ShowExportProtocolOrCloseAsync(Model.ErrorProtocol, identifier.DirectotyToSave, cancellationToken);
                }
            }
            catch (Exception ex)
            {
                // Clearing here too means the temp folder is cleared on failure as well as on
                // success. Cancellation exceptions land here as well, and the method still
                // completes normally for the view.
                Model.ClearTempFolder();
                ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
            }
        }
    }
}
