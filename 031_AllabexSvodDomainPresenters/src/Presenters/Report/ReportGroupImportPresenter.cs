/*
 * Handles the form-group import view's UI calls by event name. NEW analyses a chosen file in the
 * background and then tells an import-capable view whether the analysis succeeded, so it can
 * rebind its grid. IMPORT runs the model's import in the background and closes the view only when
 * the result is a SvodSaveResult with ErrorID 0. All other events go to the base handler.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    /// <summary>
    /// Представление допуска для импорта групп форм
    /// </summary>
    public class ReportGroupImportPresenter : BaseSvodSimplePresenter<IReportGroupImportView, ReportGroupImportModel>
    {
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "IMPORT":
                    {
                        BeginBackgroundCommand("Импорт групп форм...", new BackgroundHandlerInViewContextBuilder(SimpleModel.Import)
                            .OnCompleted((sender2, completeState) =>
                            {
                                if (completeState == CompleteState.Success)
                                {
                                    // The result comes from the completion sender cast to
                                    // BackgroundHandler. A result that is not a SvodSaveResult
                                    // gives null, and the view stays open.
                                    SvodSaveResult svodSaveResult = ((BackgroundHandler)sender2).Result as SvodSaveResult;
                                    // A nonzero ErrorID, for example 1, leaves the view open.
                                    if (svodSaveResult != null && svodSaveResult.ErrorID == 0)
                                    {
                                        View.CloseView();
                                    }
                                }
                            })
                            .OnProgress(OnProgress));
                    }
                    break;
                case "NEW":
                    {
                        // The event data must be an object array whose second element is the file
                        // path. Otherwise the cast or the index throws.
                        var path = (string)((ViewEventArgs<object[]>)e).Data[1];
                        BeginBackgroundCommand("Анализ файла...", new BackgroundHandlerInViewContextBuilder(SimpleModel.Analyze, path)
                           .OnCompleted((sender2, completeState) =>
                           {
                               var importView = View as IBaseSvodImportView;
                               // Views that do not implement IBaseSvodImportView get no grid
                               // update.
                               if (importView != null) importView.BindGrid(completeState == CompleteState.Success);
                           })
                           .OnProgress(OnProgress));
                    }
                    break;
                // Unrecognised events are passed to the base handler.
                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }
    }
}
