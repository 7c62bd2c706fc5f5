/*
 * Handles the form import view's UI calls by event name. NEW analyses a chosen file in the
 * background and then refreshes the grid. IMPORT runs the model's import in the background. After
 * an import whose result is a SvodSaveResult with ErrorID 0, the protocol is shown in a resolved
 * REPORT_GENERATOR dictionary presenter, an open presenter of that kind is reloaded, and the view
 * closes. Any other event falls through to the base handler.
 */
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainObjects.Utils;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Svod.Views.UI.Dictionary;

namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    /// <summary>
    /// Представление для импорта форм
    /// </summary>
    public class ReportFormImportPresenter : BaseSvodSimplePresenter<IReportFormImportView, ReportFormImportModel>
    {
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case "IMPORT":
                    {
                        BeginBackgroundCommand("Импорт форм...", new BackgroundHandlerInViewContextBuilder(SimpleModel.Import)
                          .OnCompleted((sender2, completeState) =>
                          {
                              if (completeState == CompleteState.Success)
                              {
                                  // The result is read through the completion sender cast to
                                  // BackgroundHandler. A result of another type becomes null, and
                                  // the view then stays open.
                                  SvodSaveResult svodSaveResult = ((BackgroundHandler)sender2).Result as SvodSaveResult;
                                  if (svodSaveResult != null && svodSaveResult.ErrorID == 0)
                                  {
                                      // Showing the protocol needs both a resolved presenter and
                                      // its view. If either is missing, only this step is skipped;
                                      // the reload and close still run.
                                      var presenter = DomainProvider.ResolvePresenter<BaseDictionaryPresenter2>(DataSource, "REPORT_GENERATOR");
                                      if (presenter != null && presenter.View != null)
                                      {
                                          presenter.View.ShowProtocol(svodSaveResult.Protocol);
                                      }
                                      // The reload is keyed by the same REPORT_GENERATOR name, so
                                      // the generator list shows the imported forms.
                                      Dictionary.Abstract.BaseDictionaryPresenterTemplate<IBaseDictionaryView2, BaseDictionaryModel2>.TryReloadOpenedPresenter(DataSource, "REPORT_GENERATOR");
                                      View.CloseView();
                                  }
                              }
                          })
                          .OnProgress(OnProgress));
                    }
                    break;
                case "NEW":
                    {
                        // The event data must be an object array with the file path as its second
                        // element. Another args type or a shorter array throws here.
                        var path = (string)((ViewEventArgs<object[]>)e).Data[1];
                        BeginBackgroundCommand("Анализ файла...", new BackgroundHandlerInViewContextBuilder(SimpleModel.Analyze, path)
                           .OnCompleted((sender2, completeState) =>
                           {
                               var importView = View as IBaseSvodImportView;
                               // BindGrid is told whether the analysis succeeded. A view that does
                               // not implement IBaseSvodImportView gets no grid update.
                               if (importView != null) importView.BindGrid(completeState == CompleteState.Success);
                           })
                           .OnProgress(OnProgress));
                    }
                    break;
                default:
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }
        }
    }
}
