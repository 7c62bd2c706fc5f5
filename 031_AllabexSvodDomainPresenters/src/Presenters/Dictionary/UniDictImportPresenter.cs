/*
 * Handles the universal dictionary import form. "NEW" analyzes the file named in the event data in
 * the background and then tells the view whether to bind its grid. "IMPORT" runs the model's
 * import in the background. After success with ErrorID 0, it resolves a UniDictTreePresenter,
 * shows the import protocol in its view, reloads it, and closes this form. Unknown event names
 * fall through to the base handler.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Dictionary
{
    public class UniDictImportPresenter : BaseSvodSimplePresenter<IUniDictImportView, Allabex.Svod.DomainModels.Dictionary.UniDictImportModel>
    {
        protected override void DefaultViewUICallHandler(object sender, Allabex.Core.Views.Events.ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "IMPORT":
                    BeginBackgroundCommand("Импорт справочников...",
                                           new BackgroundHandlerInViewContextBuilder(SimpleModel.Import)
                                               .OnCompleted((sender2, completeState) =>
                                                                {
                                                                    // Failed or cancelled imports are ignored here, so
                                                                    // the form stays open.
                                                                    if (completeState == CompleteState.Success)
                                                                    {
                                                                        // A result of another type becomes null through
                                                                        // `as`; a null result and a nonzero ErrorID both
                                                                        // skip the refresh and the close.
                                                                        var result = ((BackgroundHandler)sender2).Result as DomainObjects.SaveResults.SvodSaveResult;
                                                                        if (result != null && result.ErrorID == 0)
                                                                        {
                                                                            // The tree presenter is resolved without an ID and
                                                                            // without first checking IsModelPresented.
                                                                            UniDictTreePresenter py = this.ResolveSimplePresenter<UniDictTreePresenter>();

                                                                            // py.View is assigned to IShowProtocol without a
                                                                            // cast, so the null check guards only a missing
                                                                            // view. When the view is null, both the protocol
                                                                            // display and the reload are skipped.
                                                                            IShowProtocol showProtocol = py.View;
                                                                            if (showProtocol != null)
                                                                            {
                                                                                showProtocol.ShowProtocol(result.Protocol);
                                                                                py.BeginReload();
                                                                            }

                                                                            // The form closes after a successful import even
                                                                            // when no tree view was available.
                                                                            View.CloseView();
                                                                        }
                                                                    }
                                                                })
                                               .OnProgress(OnProgress));
                    break;
                case "NEW":
                    // The path is the second element of e.Data and must be a string or null for
                    // the cast to succeed.
                    string pathToFile = (string)e.Data[1];

                    BeginBackgroundCommand("Анализ файла...",
                        new BackgroundHandlerInViewContextBuilder(SimpleModel.Analyze, pathToFile)
                                .OnCompleted((sender2, completeState) =>
                                        {
                                            // A view without IBaseSvodImportView gets no grid
                                            // binding.
                                            IBaseSvodImportView view = base.View as IBaseSvodImportView;

                                            if (view != null)
                                            {
                                                // BindGrid is called for every completion state,
                                                // with true only when the analysis succeeded.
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
