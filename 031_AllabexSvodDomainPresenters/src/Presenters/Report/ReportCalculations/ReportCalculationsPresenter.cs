/*
 * Static helpers that run report calculations on behalf of whichever presenter is passed in. Each
 * one calls a ReportCalculationsModel method inside a background command on that presenter. It
 * stores the result in a local captured by the lambdas rather than in commandResult, and the
 * completion handler reads that local. What follows completion depends on the presenter's runtime
 * type. A ReportTaskListPresenter gets its list reloaded or updated, an ISavedFormPresenter may be
 * notified, and results appear as an HTML protocol or a message box. Failures go to the shared
 * Svod error dialog with an operation-specific caption.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.HostContainer.Style;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report.ReportCalculations;
using Allabex.Svod.Views.UI.Report.TaskList;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations
{
    public partial class ReportCalculationsPresenter : BaseSvodSimplePresenter<IReportCalculationsView, ReportCalculationsModel>
    {
        /// <summary>
        /// Запуск расчетов итогов в бэкграунде
        /// </summary>
        /// <param name="presenter"></param>
        /// <param name="context"></param>
        public static void CalculateResults(ISimplePresenter presenter, SavedFormCalculationContext context)
        {
            // The background lambda writes this and the completion handler reads it; if the model
            // returns null it stays null and completion shows nothing.
            ReportClientCalculationsAdapter.SavedFormCalculationResult calculationResult = null;

            presenter.BeginBackgroundCommand(
                title: "Расчет итогов...",
                command: BghInViewContextBuilder
                    .FromBackgroundCommand((IBackgroundHandler handler, out object commandResult, object[] parameters) =>
                    {
                        // The background handler is passed into the model call; the command's
                        // progress events go to BaseSvodPresenterUtils.OnProgress.
                        calculationResult = ReportCalculationsModel.CalculateSavedFormsResults(handler, context);
                        commandResult = null;
                        // commandResult is always null here; the actual result reaches the
                        // completion handler only through the captured calculationResult.
                        return true;
                    }, new object[0])
                    .OnCompleted((sender, e) =>
                    {
                        // Nothing happens unless the command finished OK and produced a result.
                        if (e == CompleteState.OK && calculationResult != null)
                        {
                            // An ErrorID of zero counts as success; any other value shows the full
                            // save protocol instead.
                            if (calculationResult.ErrorID == 0)
                            {
                                // Both success branches act only when the presenter is a
                                // ReportTaskListPresenter, so on any other presenter a successful
                                // calculation shows nothing.
                                if (context.CheckKS)
                                {
                                    var checkKSPresenter = presenter as ReportTaskListPresenter;
                                    if (checkKSPresenter != null)
                                    {
                                        // With CheckKS set, the calculated saved forms are
                                        // converted to SavedFormOpenInfo and handed straight to
                                        // the check in SavedForm mode, so the calculation acts as
                                        // its first step.
                                        checkKSPresenter.TryCheckKS(context.SavedForms.Select(sf => (SavedFormOpenInfo)sf).ToList(), CheckKSMode.SavedForm);
                                    }
                                }
                                else
                                {
                                    // Without CheckKS, only the list rows for the calculated forms
                                    // are refreshed from the server.
                                    var taskList = presenter as ReportTaskListPresenter;
                                    if (taskList != null)
                                        taskList.UpdateListFromServer(context.SavedForms);
                                }
                            }
                            else
                            {
                                //Показать протокол
                                var view = presenter.View as IBaseSvodView;
                                // If the view is not an IBaseSvodView, the error protocol is not
                                // shown at all.
                                if (view != null)
                                    view.ShowHtmlProtocol(calculationResult.FullSaveResultProtocol.Protocol.ToString(), "Протокол расчет итогов", true);
                            }
                        }
                    }
                    ).OnFailed((sender, e) =>
                    {
                        DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при расчете итогов", e);
                    }
                    )
                    .OnProgress(BaseSvodPresenterUtils.OnProgress),
                viewContextOverride: new ViewContext.OverrideProperties
                {
                    HostContainerStyle = new HostContainerStyle
                    {
                        ButtonsVisible = true
                    }
                }
            );
        }

        /// <summary>
        /// Автозаполнение отчетных форм по первичным
        /// </summary>
        /// <param name="presenter"></param>
        /// <param name="context"></param>
        public static void AutoFill(ISimplePresenter presenter, SavedFormAutoFillContext context)
        {
            // Both outputs keep these starting values unless the model returns a non-null
            // SvodSaveResult; they then take its output table and protocol.
            DataTable autoFillResult = null;
            string protocol = String.Empty;
            presenter.BeginBackgroundCommand(
                title: "Автозаполнение...",
                command: BghInViewContextBuilder
                    .FromBackgroundCommand((IBackgroundHandler bghandler, out object commandResult, object[] parameters) =>
                                               {
                                                   SvodSaveResult result = ReportCalculationsModel.AutoFill(bghandler, context);
                                                   if (result != null)
                                                   {
                                                       autoFillResult = result.ReportOutputTable;
                                                       protocol = result.Protocol;
                                                   }
                                                   commandResult = null;
                                                   return true;
                                               }, new object[0]
                    )
                    .OnCompleted((sender, e) =>
                                     {
                                         if (e == CompleteState.OK)
                                         {
                                             // Completion acts only if there is a table or a
                                             // non-empty protocol; a null model result leaves a
                                             // null table and an empty protocol, so not even the
                                             // success message appears.
                                             if ((autoFillResult != null) || !String.IsNullOrEmpty(protocol))
                                             {
                                                 // A task list is refreshed through the static
                                                 // AutoReload; any other presenter implementing
                                                 // ISavedFormPresenter is told the autofill completed
                                                 // instead.
                                                 var taskList = presenter as ReportTaskListPresenter;
                                                 if (taskList != null)
                                                     ReportTaskListPresenter.AutoReload();
                                                 else
                                                 {
                                                     var savedFormPresenter = presenter as ISavedFormPresenter;
                                                     if (savedFormPresenter != null)
                                                     {
                                                         savedFormPresenter.OnAutofillCompleted();
                                                     }
                                                 }

                                                 // A non-empty protocol takes precedence over the
                                                 // table and is shown as HTML.
                                                 if (!String.IsNullOrEmpty(protocol))
                                                 {
                                                     var view = presenter.View as IBaseSvodView;
                                                     if (view != null)
                                                         view.ShowHtmlProtocol(protocol, "Результаты автозаполнения");
                                                 }
                                                 else if (autoFillResult.Rows.Count > 0
                                                     && autoFillResult.Columns.Contains("HTML"))
                                                 {
                                                     //Показать экран
                                                     var view = presenter.View as IBaseSvodView;
                                                     // This is reached only with an empty protocol, so by
                                                     // the outer check the table is non-null here. It
                                                     // needs rows and an HTML column, which is captioned
                                                     // as the message column in the rendered protocol.
                                                     if (view != null)
                                                         view.ShowHtmlProtocol(
                                                             SvodHtmlProtocol.GetHtmlProtocol(autoFillResult,
                                                                                              new System.Collections.Generic.Dictionary<string, string>
                                                                                              {
                                                                                                  { "HTML","Сообщение" }
                                                                                              },
                                                                                              "Результаты автозаполнения"
                                                                 ).ToString()
                                                              , "Результаты автозаполнения");
                                                 }
                                                 else
                                                 {
                                                     // Shown when the protocol is empty and the table has
                                                     // no rows or no HTML column.
                                                     ChooseBox.Show("Автозаполнение успешно выполнено", "Внимание",
                                                                    ChooseBoxButtons.OK, ChooseIcons.Information);
                                                 }
                                             }
                                         }
                                     }

                    ).OnFailed((sender, e) =>
                                   {
                                       DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при автозаполнении", e);
                                   }
                    )
            );
        }


        /// <summary>
        /// Создание и автозаполнение
        /// </summary>
        /// <param name="presenter"></param>
        /// <param name="dataSources"></param>
        /// <param name="dictList"></param>
        public static void CreateAndAutoFill(ISimplePresenter presenter, SerializableDictionary<int, DataSource> dataSources, DictionaryList dictList)
        {
            // If the model returns null, this stays null and completion skips everything,
            // including the success message.
            SvodSaveResult saveResult = null;

            presenter.BeginBackgroundCommand(
                title: "Создание и автозаполнение...",
                command: BghInViewContextBuilder
                    .FromBackgroundCommand((IBackgroundHandler bghandler, out object commandResult, object[] parameters) =>
                                               {
                                                   saveResult =
                                                       ReportCalculationsModel
                                                       .CreateAndAutofill(
                                                           bghandler, dataSources,
                                                           dictList
                                                       );
                                                   commandResult = null;
                                                   return true;
                                               }, new object[0]
                    )
                    .OnCompleted((sender, completeState) =>
                                     {
                                         if (completeState == CompleteState.OK && saveResult != null)
                                         {
                                             // A task list reloads with a notify-bubble mode.
                                             // Otherwise, an ISavedFormPresenter on a non-web
                                             // client has its view cast directly to IBaseSvodView
                                             // to reload the outcome info, so that view must be
                                             // one.
                                             var taskList = presenter as ReportTaskListPresenter;
                                             if (taskList != null)
                                                 ReportTaskListPresenter.AutoReload(ViewShowMode.ShowNotifyBubble);
                                             //Или надо перезагрузить форму, если открыта
                                             else if (presenter is ISavedFormPresenter && !SvodApplication.IsWebClient)
                                                 ((IBaseSvodView)presenter.View).OnReloadOutcomeInfo();
                                             // The success message follows any OK result with a
                                             // non-null save result, whatever the presenter type.
                                             ChooseBox.Show("Автозаполнение успешно выполнено", "Внимание",
                                                            ChooseBoxButtons.OK, ChooseIcons.Information);
                                         }
                                     }

                    ).OnFailed((s, e) =>
                                   {
                                       DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при автозаполнении отчетов", e);
                                   }
                    ),
                viewContextOverride: new ViewContext.OverrideProperties
                {
                    HostContainerStyle = new HostContainerStyle
                    {
                        ButtonsVisible = true
                    }
                }
            );
        }


        /// <summary>
        /// Консолидация формы
        /// </summary>
        /// <param name="presenter"></param>
        /// <param name="context"></param>
        public static void Consolidate(ISimplePresenter presenter, SavedFormConsolidationContext context)
        {
            // Captured result of the model call; a null result skips all of the completion logic.
            SvodSaveResult saveResult = null;

            presenter.BeginBackgroundCommand(
                title: "Консолидация формы...",
                command: BghInViewContextBuilder
                    .FromBackgroundCommand((IBackgroundHandler bghandler, out object commandResult, object[] parameters) =>
                                               {
                                                   saveResult = ReportCalculationsModel.Consolidate(bghandler, context);
                                                   commandResult = null;
                                                   return true;
                                               }, new object[0]
                    )
                    .OnCompleted((sender, e) =>
                                     {
                                         if (e == CompleteState.OK && saveResult != null)
                                         {
                                             // The task list reload does not depend on what is
                                             // shown next; other presenter types are not
                                             // refreshed.
                                             var taskList = presenter as ReportTaskListPresenter;
                                             if (taskList != null)
                                                 ReportTaskListPresenter.AutoReload();


                                             // An output table with an HTML column is rendered and
                                             // shown in a tab keyed CONSOLIDATION_PROTOCOL on the
                                             // presenter's data source; without a table or that
                                             // column, the success box appears instead.
                                             if (saveResult.ReportOutputTable != null && saveResult.ReportOutputTable.Columns.Contains("HTML"))
                                                 Tasks.Tasks.ShowHtmlProtocolInTab(presenter.DataSource, "CONSOLIDATION_PROTOCOL", ModelUtils.CreateHTML(saveResult.ReportOutputTable).ToString(), "Протокол консолидации");
                                             else
                                             {
                                                 ChooseBox.Show("Консолидация успешно выполнена", "Внимание",
                                                                ChooseBoxButtons.OK, ChooseIcons.Information);
                                             }
                                         }
                                     }

                    ).OnFailed((sender, e) =>
                                   {
                                       DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при консолидации", e);
                                   }
                    )
            );
        }

    }
}
