/*
 * Handles two string-named view events on the base-dictionary import form. "NEW" analyzes a chosen
 * file in the background and then tells the view whether to bind its grid. "IMPORT" runs the
 * model's import in the background. After a successful import with ErrorID 0, it looks for an open
 * DictionaryPresenter for the imported dictionary, shows the import protocol there, reloads it,
 * and closes this form. Any other event name goes to the base handler.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public class BaseDictionaryImportPresenter : BaseSvodSimplePresenter<IBaseDictionaryImportView, Allabex.Svod.DomainModels.Dictionary.BaseDictionaryImportModel>
    {
        /// <summary>
        /// Обработка сообщений об изменениях на форме
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DefaultViewUICallHandler(object sender, Allabex.Core.Views.Events.ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "IMPORT":
                    // SimpleModel.Import runs through a background handler built for the view
                    // context, and its progress is forwarded to OnProgress.
                    BeginBackgroundCommand("Импорт справочников...",
                                           new BackgroundHandlerInViewContextBuilder(SimpleModel.Import)
                                               .OnCompleted((sender2, completeState) =>
                                                                {
                                                                    // Only a successful completion is examined; any
                                                                    // other state leaves the form open with nothing else
                                                                    // done.
                                                                    if (completeState == CompleteState.Success)
                                                                    {
                                                                        // The `as` cast turns a result of any other type
                                                                        // into null, so such a result, like a nonzero
                                                                        // ErrorID, keeps the form open.
                                                                        var result = ((BackgroundHandler)sender2).Result as DomainObjects.SaveResults.SvodSaveResult;
                                                                        if (result != null && result.ErrorID == 0)
                                                                        {
                                                                            // OutcomeIdentifier is cast directly, so an
                                                                            // identifier of another type throws
                                                                            // InvalidCastException inside the completion
                                                                            // callback.
                                                                            string baseDictID = ((DomainObjects.ModelIdentifiers.Dictionary.BaseDictionaryExportIdentifier)SimpleModel.OutcomeIdentifier).BaseDictionaryID;

                                                                            // The protocol and reload are done only when a
                                                                            // DictionaryPresenter for this dictionary ID is
                                                                            // already presented; without one the form still
                                                                            // closes.
                                                                            if (this.IsModelPresented<DictionaryPresenter>(baseDictID))
                                                                            {
                                                                                // The resolved presenter's view is cast to
                                                                                // IShowProtocol, so that view type must implement it
                                                                                // or the cast throws.
                                                                                DictionaryPresenter py = this.ResolveSimplePresenter<DictionaryPresenter>(baseDictID);
                                                                                ((IShowProtocol)py.View).ShowProtocol(result.Protocol);
                                                                                py.BeginReload();
                                                                            }

                                                                            // Closing happens whether or not a matching
                                                                            // dictionary window was found.
                                                                            View.CloseView();
                                                                        }
                                                                    }
                                                                })
                                               .OnProgress(OnProgress));

                    break;
                case "NEW":
                    // The file path is taken from the second element of e.Data; the cast requires
                    // that element to be a string or null.
                    string pathToFile = (string)e.Data[1];

                    BeginBackgroundCommand("Анализ файла...",
                                           new BackgroundHandlerInViewContextBuilder(SimpleModel.Analyze, pathToFile)
                                               .OnCompleted((sender2, completeState) =>
                                                   {
                                                       // A view that does not implement IBaseSvodImportView
                                                       // is skipped silently after the analysis.
                                                       IBaseSvodImportView view = base.View as IBaseSvodImportView;

                                                       if (view != null)
                                                       {
                                                           // BindGrid runs on every completion, receiving true
                                                           // only for success and false for any other state.
                                                           view.BindGrid(completeState == CompleteState.Success);
                                                       }
                                                   })
                                               .OnProgress(OnProgress));
                    break;
                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }
    }
}
