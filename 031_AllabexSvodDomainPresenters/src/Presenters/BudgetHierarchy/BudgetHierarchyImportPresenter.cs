/*
 * Handles two view events of the budget hierarchy import screen by running model work as
 * background commands, and passes any other event to the base presenter. NEW reads a file argument
 * from the event data, runs SimpleModel.Analyze with it and then asks the import view to bind its
 * grid, telling it whether the analysis succeeded. IMPORT runs SimpleModel.Import. If that
 * succeeds and returns an SvodSaveResult whose ErrorID is 0, the import view is closed and a
 * resolved BudgetHierarchyPresenter shows the result's protocol and reloads its single outcome.
 * Both commands report progress through the same OnProgress handler.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy
{
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.Events;
    using Allabex.Svod.Views.UI;
    using Allabex.Svod.Views.UI.Abstract;
    using Allabex.Svod.Views.UI.BudgetHierarchy;
    using Allabex.Svod.Utils.Structures;

    public class BudgetHierarchyImportPresenter : BaseSvodSimplePresenter<IBudgetHierarchyImportView, DomainModels.BudgetHierarchy.BudgetHierarchyImportModel>
    {
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            switch (e.Event)
            {
                case EventNames.IMPORT:
                {
                    string title = "Импорт дерева организаций и бюджетов...";
                    // The completion callback acts only if three things hold: the state is
                    // Success, Result is an SvodSaveResult, and ErrorID is 0. Any other outcome
                    // leaves the import view open and shows no protocol.
                    var command = new BackgroundHandlerInViewContextBuilder(SimpleModel.Import)
                        .OnCompleted((sender2, completeState) =>
                        {
                            if (completeState == CompleteState.Success)
                            {
                                if (((BackgroundHandler)sender2).Result is SvodSaveResult)
                                {
                                    var r = (SvodSaveResult)((BackgroundHandler)sender2).Result;

                                    if (r.ErrorID == 0)
                                    {
                                        // The import view closes before the hierarchy presenter is
                                        // resolved, so the protocol appears on the hierarchy
                                        // outcome's view and not on this one.
                                        View.CloseView();

                                        // The using block disposes the resolved presenter when the
                                        // callback ends, after the reload has been started.
                                        using (var presenter =
                                            this.ResolvePresenter<BudgetHierarchyPresenter>())
                                        {
                                            var givenOutcomeInfo = presenter.SingleOutcomeInfo();

                                            if (null != givenOutcomeInfo)
                                            {
                                                // Both showing the protocol and reloading need the
                                                // outcome's view to implement IShowProtocol. If
                                                // SingleOutcomeInfo returns null or the view lacks
                                                // that interface, nothing more happens.
                                                var v = givenOutcomeInfo.View as IShowProtocol;

                                                if (null != v)
                                                {
                                                    v.ShowProtocol(r.Protocol);
                                                    presenter.BeginReloadOutcome(givenOutcomeInfo);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        })
                        .OnProgress(OnProgress);

                    BeginBackgroundCommand(title, command);
                    break;
                }

                case EventNames.NEW:
                {
                    // The event data is cast to an object array, and its element at index 1 is
                    // read as the file argument. An array with fewer than two elements throws
                    // here.
                    var fileImportData = (string)((ViewEventArgs<object[]>)e).Data[1];
                    string title = "Анализ файла...";
                    var command = new BackgroundHandlerInViewContextBuilder(SimpleModel.Analyze, fileImportData)
                        .OnCompleted((sender2, completeState) =>
                        {
                            var editView = View as IBaseSvodImportView;
                            if (null != editView)
                            {
                                // BindGrid gets false for any completion state other than Success,
                                // so the view is told to rebind even when the analysis did not
                                // succeed.
                                editView.BindGrid(completeState == CompleteState.Success);
                            }
                        })
                        .OnProgress(OnProgress);

                    BeginBackgroundCommand(title, command);
                    break;
                }

                default:
                {
                    base.DefaultViewUICallHandler(sender, e);
                    break;
                }
            }
        }
    }
}
