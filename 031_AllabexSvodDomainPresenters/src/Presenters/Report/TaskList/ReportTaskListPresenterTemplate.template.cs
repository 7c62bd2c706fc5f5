/*
 * Routes the report task list's user actions to the code that handles them.
 * GetSelectablePresenterKey turns a relation ID from a selection event into a
 * SelectablePresenterKey: a child presenter type, a string key, an identifier built from the
 * event's Current or OutcomeIdentifier, and a SubMultilevel FrameContext carrying a title and/or
 * icon. Relation IDs it does not list are passed to the base presenter. ExecuteOperation receives
 * button operations forwarded from the view through View_ExecuteOperation and dispatches on the
 * operation code, usually passing the selected saved forms to one handler. Operation codes it does
 * not list are silently ignored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;

using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Report.ReportCalculations;

using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.EDS;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;

using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.UI.Report.ReportCalculations;




using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainModels.Abstract;

using Allabex.Core.DomainObjects;

using Allabex.Core.DomainControllers.Abstract.Select;

using Allabex.Core.Logging;

using Allabex.Core.Utils;

using Allabex.Core.Views.Abstract;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Events;

using Allabex.Core.Exceptions;

using Allabex.Core.ResourceProvider;


using Allabex.Meta.DomainControllers;

using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;


using System.Data;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    public partial class ReportTaskListPresenterTemplate<TView, TModel> : BaseDictionaryPresenterTemplate<TView, TModel>
        where TView : IReportTaskListView
        where TModel : IReportTaskListModel
    {
        /// <summary>
        /// Every listed case builds its frame with FrameType.SubMultilevel. The cases differ in
        /// which presenter type, string key and identifier they pass. Several cases cast
        /// selectingViewArgs.Current or OutcomeIdentifier to a specific type, so a mismatched event
        /// payload throws InvalidCastException.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            var relation = selectingViewArgs.RelationID;

            #region [+] CREATION

            // NEW and SVOD share one block, which splits into two creation paths.
            switch (relation)
            {
            case "NEW":
            case "SVOD":
                    // A web client always takes the first path (ReportCreationPresenter), whatever
                    // the relation. A desktop client takes it only for NEW, so SVOD on desktop
                    // goes to ReportCreationPresenter2. Both paths use the key "SVOD_SETTINGS" and
                    // cast OutcomeIdentifier to ReportCreationIdentifier.
                    if (SvodApplication.IsWebClient || (selectingViewArgs.RelationID == "NEW"))
                    {
                        // On the web client the icon stays null, so the frame there gets a title
                        // but no icon.
                        Icon icon = null;
                        if (!SvodApplication.IsWebClient)
                        {
                            // On desktop, any ReportCreationModel entries still registered with
                            // ModelSeeker are removed before a new creation presenter opens. The
                            // removal is logged through ErrorHelper.LogError with the key count,
                            // and nothing is logged when none are found. ToList takes the keys
                            // into a fixed list first, so ForEach walks that list while
                            // ModelSeeker.Remove runs.
                            List<ModelKey> keys = ModelSeeker.FindModelKeys<ReportCreationModel>().ToList();
                            if (keys.Any())
                            {
                                Core.Utils.ErrorHelper.LogError(String.Format("Очистка хранилища для режима создание/свод (найдено ключей: {0})", keys.Count));
                                keys.ForEach(ModelSeeker.Remove);
                            }

                            icon = ResourceProvider.LoadIconFromImage(ReportCreationModel.GetIcon((ReportCreationIdentifier)selectingViewArgs.OutcomeIdentifier));
                        }
                        var title = ReportCreationModel.GetTitle((ReportCreationIdentifier)selectingViewArgs.OutcomeIdentifier);

                        // Here the title and icon go through Override.FrameInfo on the view
                        // context, whereas the later cases set FrameInfo on the FrameContext
                        // directly.
                        FrameContext frameContext = new FrameContext(FrameType.SubMultilevel) {
                            Override = new ViewContext.OverrideProperties
                            {
                                FrameInfo = new FrameInfo
                                {
                                    Icon = icon,
                                    Text = title
                                }
                            }
                        };
                        return new SelectablePresenterKey(typeof(Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations.ReportCreationPresenter),
                                                          "SVOD_SETTINGS",
                                                          selectingViewArgs.OutcomeIdentifier, frameContext);
                    }
                    else
                    {
                        // Same cleanup as on the first path, but for ReportCreationModel2 entries.
                        // This path is only reached on desktop, so it runs every time the branch
                        // is taken.
                        List<ModelKey> keys = ModelSeeker.FindModelKeys<ReportCreationModel2>().ToList();
                        if (keys.Any())
                        {
                            Core.Utils.ErrorHelper.LogError(String.Format("Очистка хранилища для режима создание/свод (найдено ключей: {0})", keys.Count));
                            keys.ForEach(ModelSeeker.Remove);
                        }

                        // The icon is loaded unconditionally here, because this branch never runs
                        // on the web client.
                        var icon = ResourceProvider.LoadIconFromImage(ReportCreationModel2.GetIcon((ReportCreationIdentifier)selectingViewArgs.OutcomeIdentifier));
                        var title = ReportCreationModel2.GetTitle((ReportCreationIdentifier)selectingViewArgs.OutcomeIdentifier);

                        FrameContext frameContext = new FrameContext(FrameType.SubMultilevel)
                        {
                            Override = new ViewContext.OverrideProperties
                            {
                                FrameInfo = new FrameInfo
                                {
                                    Icon = icon,
                                    Text = title
                                }
                            }
                        };
                        return new SelectablePresenterKey(typeof(ReportCreationPresenter2),
                                                          "SVOD_SETTINGS",
                                                          selectingViewArgs.OutcomeIdentifier, frameContext);
                    }

            #endregion

            #region [+] COPY
            case "COPY_REPORTS":
                {
                    // Current must hold a List<SavedFormOpenInfo> of the selected forms.
                    var savedFormOpenInfos = ((List<SavedFormOpenInfo>)selectingViewArgs.Current);
                    // Budget and organization links are kept only when every selected form shares
                    // one value. For example, budget links 5, 5, 7 give the distinct list {5, 7},
                    // so BudgetLink is null, while 5, 5, 5 gives 5. Period is the first period of
                    // the list's own identifier, and First throws if Periods is empty.
                    var budgetLinks = savedFormOpenInfos.Select(f => f.BudgetLink).Distinct().ToList();
                    var orgLinks = savedFormOpenInfos.Select(f => f.OrganizationLink).Distinct().ToList();
                    var identifier = new SavedFormsCopyIdentifier
                    {
                        Period = this.SimpleModel.IdentifierExt.Periods.First(),
                        BudgetLink = budgetLinks.Count == 1 ? budgetLinks[0] : (int?)null,
                        OrganizationLink = orgLinks.Count == 1 ? orgLinks[0] : (int?)null
                    };

                    return new SelectablePresenterKey(typeof(SavedFormsCopyPresenter),
                                                      "REPORT_FORM",
                                                      identifier, new FrameContext(FrameType.SubMultilevel));
                }
            #endregion

            #region [+] PRINT&PREVIEW
            // Print, preview and send-to-EARC all open PrintOptionsPresenter. The relation ID
            // itself is passed as the key, so each of the three yields a different key while
            // sharing one identifier built from the selected forms.
            case "PRINT_REPORTS":
            case "PREVIEW_REPORTS":
            case "SEND_TO_EARC":
                return new SelectablePresenterKey(typeof(PrintOptionsPresenter), selectingViewArgs.RelationID,
                                                  new PrintOptionsIdentifier(((List<SavedFormOpenInfo>)selectingViewArgs.Current)),
                                                  new FrameContext(FrameType.SubMultilevel)
                                                  {
                                                      FrameInfo = new FrameInfo
                                                      {
                                                          Text = "Настройки печати ",
                                                      }
                                                  });
            #endregion

            #region [+] CHECK
            // Passes OutcomeIdentifier through unchanged under the key "CHECK_KS".
            case "CHECK_KS":
                return new SelectablePresenterKey(typeof(ReportCalculationsSettingsPresenter), "CHECK_KS",
                                                  selectingViewArgs.OutcomeIdentifier,
                                                  new FrameContext(FrameType.SubMultilevel)
                                                  {
                                                      FrameInfo = new FrameInfo
                                                          {
                                                              Text = "Проверка внутридокументных КС"
                                                          }
                                                  });
            // CHECK_MDKS reuses the presenter type and the "CHECK_KS" key of the case above; only
            // the frame title differs.
            case "CHECK_MDKS":
                return new SelectablePresenterKey(typeof(ReportCalculationsSettingsPresenter), "CHECK_KS",
                                                  selectingViewArgs.OutcomeIdentifier,
                                                  new FrameContext(FrameType.SubMultilevel)
                                                  {
                                                      FrameInfo = new FrameInfo
                                                          {
                                                              Text = "Проверка междокументных КС"
                                                          }
                                                  });
            #endregion

            #region [+] AUTOFILL

            // Autofill covers all selected forms and is marked with ActionType.Autofill, so
            // ReportCalculationsSettingsPresenter is opened in autofill mode under
            // "REPORT_AUTOFILL".
            case "AUTOFILL":
                {
                    var savedFormOpenInfos = ((List<SavedFormOpenInfo>)selectingViewArgs.Current);
                    ReportCalculationsSettingsIdentifier identifier = new ReportCalculationsSettingsIdentifier
                    {
                        SavedForms = savedFormOpenInfos,
                        ActionType = ActionType.Autofill
                    };
                    return new SelectablePresenterKey(typeof(ReportCalculationsSettingsPresenter),
                                                      "REPORT_AUTOFILL",
                                                      identifier,
                                                      new FrameContext(FrameType.SubMultilevel)
                                                      {
                                                          FrameInfo = new FrameInfo
                                                          {
                                                              Text = "Автозаполнение"
                                                          }
                                                      });
                }

            #endregion

            #region [+] CONSOLIDATION

            // Unlike the neighbouring cases, Current here is a single SavedFormOpenInfo rather
            // than a list. It is wrapped in one-element lists, with ObjectLinks holding that
            // form's SavedFormLink.
            case "CONSOLIDATION":
                {
                    var savedFormOpenInfo = ((SavedFormOpenInfo)selectingViewArgs.Current);
                    ReportCalculationsSettingsIdentifier identifier = new ReportCalculationsSettingsIdentifier
                    {
                        SavedForms = new List<SavedFormOpenInfo> { savedFormOpenInfo },
                        ObjectLinks = new List<int> { savedFormOpenInfo.SavedFormLink },
                        ActionType = ActionType.Consolidation,
                    };
                    return new SelectablePresenterKey(typeof(ReportCalculationsSettingsPresenter),
                                                      "REPORT_CONSOLIDATION",
                                                      identifier,
                                                      new FrameContext(FrameType.SubMultilevel)
                                                      {
                                                          FrameInfo = new FrameInfo
                                                          {
                                                              Text = "Консолидация"
                                                          }
                                                      });
                }
            #endregion

            #region [+] CreateAndAutofill

            // Создание и автозаполнение формы
            case "CREATE_AND_AUTOFILL":
                {
                    // The selected forms are wrapped in a SavedFormsDictionaryIdentifier for
                    // ReportCreateAndAutofillPresenter.
                    var savedFormOpenInfos = (List<SavedFormOpenInfo>)selectingViewArgs.Current;
                    var identifier = new SavedFormsDictionaryIdentifier()
                    {
                        SavedForms = savedFormOpenInfos
                    };

                    return new SelectablePresenterKey(typeof(ReportCreateAndAutofillPresenter),
                                                      "CREATE_AND_AUTOFILL",
                                                      identifier,
                                                      new FrameContext(FrameType.SubMultilevel)
                                                      {
                                                          FrameInfo = new FrameInfo
                                                          {
                                                              Text = "Создание и автозаполнение формы "
                                                          }
                                                      });
                }
            #endregion

            #region [+] Compare

            // Сравнение версий
            case "COMPARE_REPORT":
                {
                    // Comparison does not use the event payload. It clones the list's current
                    // identifier, switches the clone's NavigationMode to VersionCompare, and opens
                    // CompareReportPresenter with it under the key "CompareReportModel".
                    var icon = ResourceProvider.LoadIconFromImage("compare_reports");
                    var identifier = (ReportTaskListIdentifier)this.SimpleModel.IdentifierExt.Clone();
                    identifier.NavigationMode = ReportNavigationMode.VersionCompare;
                    FrameContext frameContext = new FrameContext(FrameType.SubMultilevel)
                    {
                        FrameInfo = new FrameInfo
                        {
                            Icon = icon
                        }
                    };
                    return new SelectablePresenterKey(typeof(CompareReportPresenter),
                                                      "CompareReportModel",
                                                      identifier, frameContext);
                }
            #endregion

            // Signing passes the relation ID through as the key and wraps the selected forms the
            // same way as CREATE_AND_AUTOFILL, adding the "sign" icon.
            case "SAVED_FORM_SIGN_MODEL":
                return new SelectablePresenterKey(typeof(SavedFormSignPresenter), selectingViewArgs.RelationID,
                                                  new SavedFormsDictionaryIdentifier
                                                  {
                                                      SavedForms = (List<SavedFormOpenInfo>)selectingViewArgs.Current
                                                  },
                                                  new FrameContext(FrameType.SubMultilevel)
                                                  {
                                                      FrameInfo = new FrameInfo
                                                      {
                                                          Text = "Подпись отчетов",
                                                          Icon = ResourceProvider.LoadIconFromImage("sign")
                                                      }
                                                  });

            // Any relation not matched above is resolved by the base dictionary presenter.
            default:
                return base.GetSelectablePresenterKey(selectingViewArgs);
            }
        }

        #region Обработка нажатий кнопок
        /// <summary>
        /// Event handler for the view's operation event. It forwards to the virtual
        /// ExecuteOperation, so derived presenters can change the dispatch by overriding that one
        /// method.
        /// </summary>
        private void View_ExecuteOperation(IReportTaskListView sender, SavedFormsOperationEventArgs args)
        {
            ExecuteOperation(sender, args);
        }

        /// <summary>
        /// Dispatches one operation code from the view. There is no default branch, so unknown
        /// codes do nothing. Cases that read SavedForms[0] act on the first selected form only and
        /// throw if the selection is empty.
        /// </summary>
        public virtual void ExecuteOperation(IReportTaskListView sender, SavedFormsOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                #region [+] BPMS

            // All four BPMS button codes go to ExecuteBPMSOperation with the full event args, so
            // the handler can read the code itself.
            case "SUBBUTTON_BPMS_SHOW_PLT":
            case "SUBBUTTON_BPMS_HISTORY_PLT":
            case "SUBBUTTON_BPMS_CTRL_CHG_PLT":
            case "BUTTOM_BPMS_RUN_PLT":
                {
                    ExecuteBPMSOperation(args);
                }
                break;
                #endregion
                #region [+] CRUD

            // Single-copy uses only the first selected form; COPY_REPORTS passes the whole
            // selection.
            case "COPY_REPORT":
                CopyReport(args.SavedForms[0]);
                break;

            case "COPY_REPORTS":
                OnStartCopyReports(args.SavedForms);
                break;

            // экспорт в ексель клиент
            case "EXCEL_CLIENT":
                OnOpenExcelClient(args.SavedForms); break;

            // Three deletion codes go to separate handlers, each given the whole selection.
            case "DELETE_VERSIONS":
                DeleteReports(args.SavedForms); break;

            case "DELETE_NOT_ACTIVE_VERSIONS":
                DeleteNotActiveReports(args.SavedForms); break;

            case "DELETE_ALL_VERSIONS":
                DeleteAllVersions(args.SavedForms); break;

            case "RESTORE_VERSIONS":
                RestoreReports(args.SavedForms);
                break;

            // Проверка статусов отчётов
            case "GET_STATUSES":
                {
                    // GET_STATUSES receives the full event args rather than just the forms.
                    GetStatuses(args);
                }
                break;

            // Установка статусов отчётов
            case "SET_STATUSES":
                // The BPMS route is chosen only when BPMS is enabled in settings and the first
                // selected form has a non-zero BpmsStatusLink. The test looks at that form alone.
                // For example, with UseBPMS on and the first form's link 0, SetStatuses handles
                // the whole selection even if other forms have links. Each route writes its own
                // info log line first.
                if (SimpleModel.Settings.UseBPMS && args.SavedForms[0].BpmsStatusLink != 0)
                {
                    Loggers.Main.Info("SET_STATUSES_BPMS ");
                    ExecuteBPMSOperation(args);
                }
                else
                {
                    Loggers.Main.Info("SET_STATUSES ");
                    SetStatuses(args);
                }
                break;

            // Сохранение статусов отчётов из формы с комментариями
            case "SAVE_STATUSES":
                // The comment text comes from the args' "COMMENT" additional value, with an empty
                // string when it is absent.
                ChangeStatuses(args.SavedForms, args.GetAdditional("COMMENT", String.Empty));
                break;

            // Both notification codes share one handler, which gets the full args and so can tell
            // them apart.
            case "CREATE_NOTIFICATION":
            case "CREATE_NOTIFICATION2":
                CreateNotifications(args);
                break;

            // IMPORT_IXTEREN passes the full args to ImportFromServiceBudget.
            case "IMPORT_IXTEREN":
                ImportFromServiceBudget(args);
                break;
                #endregion
                #region [+] PRINT&PREVIEW
            // Printing and previewing pass the whole selection directly; the matching
            // PRINT_REPORTS and PREVIEW_REPORTS relations above open the print options presenter
            // instead.
            case "PRINT":
                PrintReports(args.SavedForms);
                break;

            case "PRINT_PREVIEW":
                PreviewReports(args.SavedForms);
                break;

            case "SEND_TO_EARC":
                SendToEarc(args.SavedForms);
                break;

            // The four CHECK_KS codes all call TryCheckKS, differing only in the CheckKSMode they
            // pass: Intra, OneLevelDown, AllLevelsDown or ByFormula.
            case "CHECK_KS":
                // Проверка внутридокументных КС
                TryCheckKS(args.SavedForms, CheckKSMode.Intra);
                break;

            case "CHECK_KS_ONE_LEVEL_DOWN":
                // Проверка внутридокументных КС
                TryCheckKS(args.SavedForms, CheckKSMode.OneLevelDown);
                break;

            case "CHECK_KS_ALL_LEVELS_DOWN":
                // Проверка внутридокументных КС
                TryCheckKS(args.SavedForms, CheckKSMode.AllLevelsDown);
                break;

            case "CHECK_KS_FORMULA":
                // Проверка внутридокументных КС
                TryCheckKS(args.SavedForms, CheckKSMode.ByFormula);
                break;

            // Plain CHECK_MDKS maps to CheckKSMode.Intra, and CHECK_MDKS_FORMULA to ByFormula.
            case "CHECK_MDKS":
                TryCheckMDKS(args.SavedForms, CheckKSMode.Intra);
                break;

            case "CHECK_MDKS_FORMULA":
                // Проверка междокументных КС
                TryCheckMDKS(args.SavedForms, CheckKSMode.ByFormula);
                break;

            // Batch export takes no arguments and ignores the selection.
            case "BATCH_EXPORT":
                OnBatchExport();
                break;

            // Output forms and RESVOD act on the first selected form only.
            case "OUTPUT_FORMS":
                CalculateOutputForms(args.SavedForms[0]);
                break;

            case "RESVOD":
                Resvod(args.SavedForms[0]);
                break;

            // Both result-calculation codes call CalculateResults. The flag asks for a KS check
            // after calculating: false here, true for CALCULATE_RESULTS_AND_CHECK_KS.
            case "CALCULATE_RESULTS":
                CalculateResults(args.SavedForms, false);
                break;

            case "CALCULATE_RESULTS_AND_CHECK_KS":
                CalculateResults(args.SavedForms, true);
                break;

            // автозаполнение на несколько форм
            case "AUTOFILL":
                TryAutoFill(args.SavedForms);
                break;

            // Consolidation acts on the first form only, matching the single-form payload the
            // CONSOLIDATION relation expects.
            case "CONSOLIDATION":
                TryConsolidate(args.SavedForms[0]);
                break;

            case "CREATE_AND_AUTOFILL":
                // Создание и автозаполнение формы
                TryCreateAndAutofill(args.SavedForms);
                break;

            // Mask calculation and the two test-calculation codes each take the whole selection.
            case "CALCULATE_BY_MASK":
                CalculateByMask(args.SavedForms);
                break;

            case "TEST_CALC_RESULTS":
                TestCalcResults(args.SavedForms);
                break;

            // Тест перфоманса расчёта
            case "TEST_PERF_CALC_RESULTS":
                OnTestCalcResultPerfomance(args.SavedForms);
                break;

            // TEST_PERF_CHECK passes the selection to OnTestCheckKSPerfomance, alongside the
            // calculation performance test above.
            case "TEST_PERF_CHECK":
                OnTestCheckKSPerfomance(args.SavedForms);
                break;
                #endregion

            // Signing and unsigning each take the whole selection.
            case "EDS_SIGN":
                TryEdsSign(args.SavedForms);
                break;

            case "EDS_UNSIGN":
                TryEdsUnsign(args.SavedForms);
                break;

                #region [+] EArchiver
                // Документы в Earc 
            case "EARCHIVE":
                // The archive link is opened for the first selected form only.
                TryOpenEArchiveLink(args.SavedForms[0]);
                break;
                #endregion

                #region [+] Version comparer
                // Сравнение документов     
            case "COMPARE_REPORTS":
                // COMPARE_REPORTS passes the selection to CompareReports. The COMPARE_REPORT
                // relation handled above builds its own identifier from the list instead.
                CompareReports(args.SavedForms);
                break;
                #endregion
            }
        }
        #endregion
    }
}
