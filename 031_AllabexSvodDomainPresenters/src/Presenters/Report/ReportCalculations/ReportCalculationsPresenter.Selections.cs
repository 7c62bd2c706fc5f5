/*
 * Sends the CHECK_KS relation of the report calculations presenter through a settings dialog, then
 * starts the inside-document check. GetSelectablePresenterKey answers a CHECK_KS request with a
 * ReportCalculationsSettingsPresenter in a single tab. When values come back, OnValuesSelected
 * turns the chosen context into a new calculations identifier and resolves a fresh presenter for
 * it. It opens that presenter from the completion handler of a short background command. Any other
 * relation falls through to the base class in both methods.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    public partial class ReportCalculationsPresenter
    {
        /// <summary>
        /// Выбор из списка (для создания идентификатора)
        /// </summary>
        /// <param name="selectingViewArgs"></param>
        /// <returns></returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "CHECK_KS":
                    {
                        // The relation ID put into the key is the same string OnValuesSelected
                        // switches on, and the request's outcome identifier is passed through
                        // unchanged.
                        return new SelectablePresenterKey(
                            presenterType: typeof(ReportCalculationsSettingsPresenter),
                            relationID: "CHECK_KS",
                            outcomeIdentifier: selectingViewArgs.OutcomeIdentifier,
                            viewContext: new FrameContext(FrameType.SingleTab)
                            {
                                FrameInfo = new FrameInfo
                                {
                                    Text = "Проверка внутридокументных КС"
                                }
                            });
                    }
            }
            return base.GetSelectablePresenterKey(selectingViewArgs);
        }

        /// <summary>
        /// При выборе из списка
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="selectedValues"></param>
        /// <param name="modifyingContext"></param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "CHECK_KS":
                    {
                        // Only the first selected row is read; the explicit cast throws if its
                        // CONTEXT entry holds a type other than SavedFormCheckKSContext.
                        var context = (SavedFormCheckKSContext)selectedValues[0]["CONTEXT"];

                        // DeferredCalculate is true only on the web client outside test mode, so a
                        // web client in test mode gets false; Debug copies this presenter's debug
                        // flag.
                        var id = new ReportCalculationsIdentifier
                        {
                            DeferredCalculate = SvodApplication.IsWebClient && !SvodApplication.IsTestMode,
                            ActionType = ActionType.CheckKS,
                            CheckKSContext = context,
                            Debug = IsDebugMode
                        };

                        // A separate presenter is resolved for the CHECK_SUMS_DOCUMENT_INSIDE
                        // entity with the new identifier as its outcome. OnOpened recognizes this
                        // entity and refreshes the task list from the context's saved forms.
                        var calculationPresenter = Core.DomainControllers.Abstract.SimplePresenters.DomainProvider.ResolvePresenter<ReportCalculationsPresenter>(
                            currentDataSource: DataSource,
                            entityID: "CHECK_SUMS_DOCUMENT_INSIDE",
                            outcome: id,
                            viewContext: null
                        );

                        //Сразу же откроем калькуляции без запуска, чтобы были созданы калькуляции
                        BeginBackgroundCommand(
                            title: "Проверка КС...",
                            command: BghInViewContextBuilder.FromAction(() =>
                                                                            {
                                                                                ThreadSleep(100);//подождем, пока предыдщий презентер закроется(див только на вебе).
                                                                            })
                        .OnCompleted((s, e) =>
                        {
                            // Opening happens only in the completion handler, so it follows the
                            // pause; if the pause fails, the error dialog is shown and the
                            // presenter is never opened.
                            calculationPresenter.BeginOpen(null);
                        })
                        .OnFailed((s, e) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при подготовке к проверке КС", e))
                        );

                        break;
                    }
                default:
                    {
                        // Every relation other than CHECK_KS gets the base handling.
                        base.OnValuesSelected(sender, selectedValues, modifyingContext);
                        break;
                    }
            }

        }
    }
}
