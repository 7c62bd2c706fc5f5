/*
 * Runs a dictionary export in the background when the view raises DoExport. The background
 * delegate hands the model's DictExport the handler and the view's checked links. It always sets
 * the result to null and returns true. The temp folder is cleared after both completion and
 * failure. On success a message names the target directory and the form closes; failures are shown
 * and logged.
 */
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.DomainObjects.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public class UniDictExportPresenter : BaseSvodSimplePresenter<IUniDictExportView, Allabex.Svod.DomainModels.Dictionary.UniDictExportModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            View.DoExport += View_DoExport;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.DoExport -= View_DoExport;

            base.UnsubscribeFromViewEvents();
        }

        void View_DoExport(IBaseDoExportView sender, ViewEventArgs args)
        {
            // The identifier is captured before the background work starts so the completion
            // callback can read DirectotyToSave. A different OutcomeIdentifier type throws here,
            // before any export begins.
            var identifier = (Allabex.Svod.DomainObjects.ModelIdentifiers.EOD.BaseSvodExportIdentifier)SimpleModel.OutcomeIdentifier;
            BeginBackgroundCommand("Экспорт справочников...",
                                   new BackgroundHandlerInViewContextBuilder((IBackgroundHandler bgHandler, out object result, object[] arguments) =>
                                        {
                                            result = null;

                                            // CheckedLinks is read when the delegate runs, not
                                            // when DoExport fires.
                                            SimpleModel.DictExport(bgHandler, View.CheckedLinks);

                                            return true;
                                        })
                                    .OnCompleted((s, e) =>
                                                         {
                                                             // Clearing comes first and runs for every completion
                                                             // state, not only success.
                                                             EODUtils.ClearTempFolder();

                                                             if (e == CompleteState.Success)
                                                             {
                                                                     ChooseBox.Show(string.Format("Экспорт успешно завершен. Файлы сохранены в директории {0}", identifier.DirectotyToSave), "Экспорт",
                                                                                    ChooseBoxButtons.OK, ChooseIcons.Info);

                                                                     // The form closes only on success; otherwise it
                                                                     // stays open after the temp folder is cleared.
                                                                     View.CloseView();
                                                             }
                                                         })
                                    .OnFailed((s, e) => { EODUtils.ClearTempFolder(); ErrorHelper.ShowAndLogError(e.Message, e); })
                                    .OnProgress(OnProgress));
        }
    }
}
