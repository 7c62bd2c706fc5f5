/*
 * Presents one saved report form: view events are wired to handlers that run model work as
 * background commands, such as validation, checksum checks, totals, autofill, consolidation,
 * copying, info loading and file lists, and then call the view back on completion or failure.
 * Handlers find this form's open table presenters through the model provider, by matching
 * ReportTableModel2 keys on the SavedFormLink. Before long operations they call Before… on those
 * table views, and After… when the operation ends. Dialog actions take two steps:
 * GetSelectablePresenterKey turns a relation ID into the dialog to open, and OnValuesSelected
 * turns the same ID into the action to run with the returned values. The save-button handler is
 * attached on open, reload and task-user load, and detached on close.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using Allabex.Svod.DomainModels.Dictionary;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.DomainObjects;
using Allabex.Svod.DomainObjects.ModelIdentifiers;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Validation;
using Allabex.Svod.Views.ViewStates;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainObjects.Items;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.Utils.Constants;
using UnidictSelectPresenter = Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict.UniDictItemSelectPresenter;
using ReportCalculationsPresenter = Allabex.Svod.DomainPresenters.Presenters.CheckSums.ReportCalculationsPresenter;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.CheckSums;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainObjects.MetaData;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Export;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.Views.Events;
using Allabex.Svod.Views.Events.Report;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.CheckSums;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.EDS;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    public partial class ReportPresenter2 : BaseSvodSimplePresenter<IReportView2, ReportModel2>
    {
        /// <summary>
        /// Runs the base subscription first, then attaches one handler for each report-level view
        /// event. Every event attached here is detached in UnsubscribeFromViewEvents, so a new
        /// event must be added to both lists. Otherwise the view keeps calling into this presenter
        /// after teardown, or gets a second copy of the handler on a later subscribe.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            base.View.CheckTableInsideKS += OnCheckTableInsideKS;
            base.View.CheckInsideKS += View_CheckInsideKS;
            base.View.CalculateResults += OnCalculateResults;
            base.View.CalculateTableResults += OnCalculateTableResult;
            base.View.Svod += OnSvod;
            base.View.LastSvod += OnLastSvod;
            base.View.ReportSvodCalc += OnReportSvodCalc;
            base.View.ValidateSavedForm += View_ValidateSavedForm;
            base.View.SaveNote += View_SaveNote;
            base.View.LoadReportUsers += View_LoadReportUsers;
            base.View.OpenReportTable += View_OpenReportTable;
            base.View.Copy += View_Copy;
            base.View.ReadOnlyChanged += View_ReadOnlyChanged;
            base.View.LoadAllTables += View_LoadAllTables;
            base.View.UpdateReportLock += View_UpdateReportLock;
            base.View.ReportAnalyze += View_ReportAnalyze;
            base.View.ReportTableAnalyze += View_ReportTableAnalyze;
            base.View.LoadReportInfo += View_LoadReportInfo;
            base.View.TuneNewReport += View_TuneNewReport;
            base.View.SetUserOptions += View_SetUserOptions;
            base.View.LoadRouteSignList += View_LoadRouteSignList;
            base.View.ShowEAISProtocol += View_ShowEAISProtocol;
            base.View.LoadTaskUsers += View_LoadTaskUsers;
            base.View.LoadSavedFormFiles += View_LoadSavedFormFiles;
            base.View.LoadFile += View_LoadFile;
            base.View.SaveFile += View_SaveFile;
            base.View.SaveFileListChanges += View_SaveFileListChanges;
            base.View.GroupOperation += View_GroupOperation;
        }

        /// <summary>
        /// Detaches the same handlers that SubscribeToViewEvents attached, then calls the base. The
        /// order of the detaches among themselves has no effect. The base call is last, so this
        /// presenter's handlers are gone before the base teardown runs.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            base.View.CalculateResults -= OnCalculateResults;
            base.View.Svod -= OnSvod;
            base.View.LastSvod -= OnLastSvod;
            base.View.ReportSvodCalc -= OnReportSvodCalc;
            base.View.CalculateTableResults -= OnCalculateTableResult;
            base.View.CheckInsideKS -= View_CheckInsideKS;
            base.View.CheckTableInsideKS -= OnCheckTableInsideKS;
            base.View.ValidateSavedForm -= View_ValidateSavedForm;
            base.View.SaveNote -= View_SaveNote;
            base.View.OpenReportTable -= View_OpenReportTable;
            base.View.LoadReportUsers -= View_LoadReportUsers;
            base.View.Copy -= View_Copy;
            base.View.ReadOnlyChanged -= View_ReadOnlyChanged;
            base.View.LoadAllTables -= View_LoadAllTables;
            base.View.UpdateReportLock -= View_UpdateReportLock;
            base.View.ReportAnalyze -= View_ReportAnalyze;
            base.View.ReportTableAnalyze -= View_ReportTableAnalyze;
            base.View.LoadReportInfo -= View_LoadReportInfo;
            base.View.TuneNewReport -= View_TuneNewReport;
            base.View.SetUserOptions -= View_SetUserOptions;
            base.View.LoadRouteSignList -= View_LoadRouteSignList;
            base.View.ShowEAISProtocol -= View_ShowEAISProtocol;
            base.View.LoadTaskUsers -= View_LoadTaskUsers;
            base.View.LoadSavedFormFiles -= View_LoadSavedFormFiles;
            base.View.LoadFile -= View_LoadFile;
            base.View.SaveFile -= View_SaveFile;
            base.View.SaveFileListChanges -= View_SaveFileListChanges;
            base.View.GroupOperation -= View_GroupOperation;

            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Maps a view's request to open a selection dialog onto the presenter type, schema ID,
        /// identifier and frame context to use. The same relation IDs are handled again in
        /// OnValuesSelected once the dialog returns values. Most dialogs are opened with
        /// CancelPolicy.Continue and a caption. A relation ID that no case matches falls through to
        /// the NotSupportedException at the end.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            var args = selectingViewArgs;

            switch (args.RelationID)
            {
                // The hierarchy is opened as of the end of the report task's period.
                // DateUtils.GetPeriodEnd gets that date from the period type, the period number
                // and the year, so the budgets offered match the reporting period.
                case "BUDGET_HIERARCHY":
                    return new SelectablePresenterKey(
                        typeof(BudgetHierarchyPresenter),
                        "BUDGET_HIERARCHY",
                        new BudgetHierarchyIdentifier
                        {
                            Version = DateUtils.GetPeriodEnd((int)base.SimpleModel.ReportTask.PeriodType,
                                                             base.SimpleModel.ReportTask.PeriodNumber,
                                                             base.SimpleModel.ReportTask.Year)
                        },
                        new FrameContext(FrameType.Dialog));

                case "UNIDICT_SELECT":
                    return new SelectablePresenterKey(typeof(UnidictSelectPresenter), args.RelationID);

                // args.Current must be a string-keyed dictionary that holds the check mode under
                // "TMODE". The mode is passed on unchanged in AdditionalParams, and ObjectLinks
                // holds only this form's SavedFormLink. The resulting selection comes back to
                // OnValuesSelected, which starts OnCheckInsideKS.
                case "CHECK_SUMS_DOCUMENT_INSIDE":
                    var inCheckKSParams = (SerializableDictionary<string, object>)args.Current;
                    var checkKSInsideMode = (CheckKSMode)inCheckKSParams["TMODE"];

                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "CHECK_SUMS_DOCUMENT_INSIDE",
                                                      new BaseDictionaryIdentifier2
                                                      {
                                                          ObjectLinks = new List<int> { base.SimpleModel.Identifier.SavedFormLink },
                                                          AdditionalParams = new SerializableDictionary<string, object> { { "TMODE", checkKSInsideMode } }
                                                      },
                                                      new FrameContext(FrameType.Dialog)
                                                      {
                                                          CancelPolicy = CancelPolicy.Continue,
                                                          FrameInfo = new FrameInfo
                                                          {
                                                              Text = "Проверка внутридокументных КС "
                                                          }
                                                      });

                // Same layout as the inside check. The mode from "TMODE" is forwarded, and the
                // dialog is bound to this form's SavedFormLink. The selection is later passed to
                // OnCheckOutsideKS.
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                    var outCheckKSParams = (SerializableDictionary<string, object>)args.Current;
                    var checkKSOutsideMode = (CheckKSMode)outCheckKSParams["TMODE"];
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "CHECK_SUMS_BETWEEN_DOCUMENT",
                                                      new BaseDictionaryIdentifier2
                                                      {
                                                          ObjectLinks = new List<int> { base.SimpleModel.Identifier.SavedFormLink },
                                                          AdditionalParams = new SerializableDictionary<string, object> { { "TMODE", checkKSOutsideMode } }
                                                      },
                                                      new FrameContext(FrameType.Dialog)
                                                      {
                                                          CancelPolicy = CancelPolicy.Continue,
                                                          FrameInfo = new FrameInfo
                                                          {
                                                              Text = "Проверка междокументных КС "
                                                          }
                                                      });
                // args.Current is converted to an int and becomes the only object link of the
                // autofill dialog. The dialog schema is REPORT_AUTOFILL, and the returned values
                // are handled under the AUTOFILL case of OnValuesSelected.
                case "AUTOFILL":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "REPORT_AUTOFILL",
                                                      new BaseDictionaryIdentifier2
                                                      {
                                                          ObjectLinks = new List<int> { Convert.ToInt32(args.Current) }
                                                      },
                                                      new FrameContext(FrameType.Dialog)
                                                      {
                                                          CancelPolicy = CancelPolicy.Continue,
                                                          FrameInfo = new FrameInfo
                                                          {
                                                              Text = "Автозаполнение формы "
                                                          }
                                                      });

                // args.Current is converted to an int and becomes the only link of the
                // consolidation dialog, opened with the SELECT outcome schema. The chosen rule
                // links come back under the CONSOLIDATION case.
                case "CONSOLIDATION":
                    return new SelectablePresenterKey(typeof(ReportConsolidationPresenter), "REPORT_CONSOLIDATION",
                                       new LoadDataIdentifier
                                       {
                                           Links = new List<int> { Convert.ToInt32(args.Current) },
                                           OutcomeSchemaID = "SELECT"
                                       },
                                       new FrameContext(FrameType.Dialog)
                                       {
                                           CancelPolicy = CancelPolicy.Continue,
                                           FrameInfo = new FrameInfo
                                           {
                                               Text = "Консолидация формы "
                                           }
                                       });

                // Both print relations open the same print options dialog. Only the link they pass
                // to PrintOptionsIdentifier is worked out here; OnValuesSelected later decides
                // between the print dialog and preview.
                case "PRINT_OPTIONS":
                case "PRINT_PREVIEW":
                    // args.Current maps report keys to '~'-separated strings of table links. A
                    // table link is picked only when exactly one report is being printed; with two
                    // or more, link stays null.
                    var printReports = (SerializableDictionary<int, string>)args.Current;
                    int? link = null;
                    if (printReports.Keys.Count == 1)
                    {
                        // Example: { 5: "~12~12~14" } splits into "", "12", "12", "14". Distinct
                        // leaves "", "12", "14", and the first non-empty entry gives link 12. A
                        // piece that is not numeric makes Convert.ToInt32 throw FormatException.
                        var reportTables = printReports.Values.First().Split('~').Distinct().ToList();
                        var reportTable = reportTables.FirstOrDefault(v => string.IsNullOrEmpty(v) == false);
                        if (reportTable != null)
                        {
                            link = Convert.ToInt32(reportTable);
                        }
                    }

                    return new SelectablePresenterKey(typeof(PrintOptionsPresenter), "PRINT_OPTIONS",
                                                      new PrintOptionsIdentifier(link),
                                                      new FrameContext(FrameType.Dialog)
                                                      {
                                                          CancelPolicy = CancelPolicy.Continue,
                                                          FrameInfo = new FrameInfo
                                                          {
                                                              Text = "Настройки печати "
                                                          }
                                                      });

                // Opens the print options dialog in ShowTotal mode, bound to the whole form's
                // SavedFormLink instead of a table link. OnValuesSelected later reads the table
                // link, if any, from the context.
                case "SHOW_PRINT_TOTAL_OPTIONS":
                    return new SelectablePresenterKey(typeof(PrintOptionsPresenter), "PRINT_OPTIONS",
                                                      new PrintOptionsIdentifier(base.SimpleModel.Identifier.SavedFormLink)
                                                      {
                                                          Mode = PrintOptionsMode.ShowTotal
                                                      },
                                                      new FrameContext(FrameType.Dialog)
                                                      {
                                                          CancelPolicy = CancelPolicy.Continue,
                                                          FrameInfo = new FrameInfo
                                                          {
                                                              Text = "Настройки промежуточных итогов"
                                                          }
                                                      });

                // Only the presenter type and relation ID are given. Identifier and frame context
                // are left to the key's defaults.
                case "SVOD_USER_LIST":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), args.RelationID);

                // Opens the EDS info presenter for this one form and passes a null frame context.
                case "REPORT_EDS_INFO_MODEL":
                    return new SelectablePresenterKey(typeof(ReportEdsInfoPresenter), "REPORT_EDS_INFO_MODEL",
                                                      new ReportEdsInfoIdentifier
                                                      {
                                                          SavedFormLinks = new List<int> { base.SimpleModel.Identifier.SavedFormLink }
                                                      },
                                                      null);
            }

            // Reached for every relation ID the switch does not handle, so a new dialog needs its
            // own case here.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs the action for the relation ID whose dialog just returned values. Afterwards it
        /// always forwards the selection to the report view through ISelectedView.Selected, even
        /// for relation IDs no case handles. The view must implement ISelectedView, or the final
        /// cast throws.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "UNIDICT_SELECT":
                    // modifyingContext.Current carries the dialog parameters, and LINK_ATTRIBUTE
                    // names the attribute being filled. AttributeUtils.ProcessUniDictSelection
                    // writes the chosen values into the task attributes and the attribute edit
                    // table. It uses a lookup built from the model's AttributesDictionary.
                    var attribParams = modifyingContext.Current as SerializableDictionary<string, object>;
                    var linkAttr = attribParams.GetIntValue("LINK_ATTRIBUTE");

                    Allabex.Svod.DomainModels.Utils.AttributeUtils.ProcessUniDictSelection(selectedValues, linkAttr,
                                                           Allabex.Svod.Utils.Structures.AttributeUtils.GetAttributesDictionary(
                                                               base.SimpleModel.AttributesDictionary),
                                                           base.SimpleModel.TaskAttributes,
                                                           base.SimpleModel.AttributeEditTable);
                    break;

                case "BUDGET_HIERARCHY":
                    // Only the first selected row is used. Its budget and organization fields are
                    // copied into ReportTask. The hierarchy link and the budget type link become
                    // null when the column is null, DBNull or empty. The other link columns are
                    // converted directly, and text columns are trimmed.
                    base.SimpleModel.ReportTask.BudgetLink = Convert.ToInt32(selectedValues[0]["LINK_BUDGET"]);

                    var reportTask = base.SimpleModel.ReportTask;
                    reportTask.BudgetHierarchyLink = selectedValues[0]["LINK_BUDGET_HIERARCHY"].IsNullOrDBNullOrEmpty() == false
                                                         ? Convert.ToInt32(selectedValues[0]["LINK_BUDGET_HIERARCHY"])
                                                         : (int?)null;

                    base.SimpleModel.ReportTask.BudgetTypeLink = selectedValues[0]["LINK_BUDGET_TYPE"].IsNullOrDBNullOrEmpty() == false
                                                                     ? Convert.ToInt32(selectedValues[0]["LINK_BUDGET_TYPE"])
                                                                     : (int?)null;

                    base.SimpleModel.ReportTask.BudgetCode = selectedValues[0]["BUDGET_CODE"].ToString().Trim();
                    base.SimpleModel.ReportTask.BudgetName = selectedValues[0]["BUDGET_NAME"].ToString().Trim();
                    base.SimpleModel.ReportTask.OrganizationLink = Convert.ToInt32(selectedValues[0]["LINK_ORGANIZATION"]);
                    base.SimpleModel.ReportTask.OrganizationCode = selectedValues[0]["ORGANIZATION_CODE"].ToString().Trim();
                    base.SimpleModel.ReportTask.OrganizationName = selectedValues[0]["ORGANIZATION_NAME"].ToString().Trim();
                    base.SimpleModel.ReportTask.OrganizationNameShort = selectedValues[0]["ORGANIZATION_NAME_SHORT"].ToString().Trim();

                    // Each open table view also gets the selection, along with the report model,
                    // so the tables see the new budget and organization. This happens before the
                    // report view's own Selected call at the end of the method.
                    var presenters = GetReportTablePresenters();
                    foreach (var presenter in presenters)
                    {
                        var tableView = presenter.View;
                        if (tableView != null)
                        {
                            tableView.Selected(sender, selectedValues, modifyingContext, base.SimpleModel);
                        }
                    }
                    break;

                case "CHECK_SUMS_DOCUMENT_INSIDE":

                    // selectedValues[0] is keyed by group link, so its keys are converted to ints:
                    // keys "3" and "7" give groups [3, 7]. selectedValues[1] may hold a "RULES"
                    // list of rule links; without it an empty list is passed. At least two entries
                    // are required.
                    var inCheckKSSelectedLinks = selectedValues[0].Keys.Select(l => Convert.ToInt32(l)).ToList();
                    var inCheckKSRuleLinks = new List<int>();
                    if (selectedValues[1].ContainsKey("RULES"))
                        inCheckKSRuleLinks = (List<int>)selectedValues[1]["RULES"];
                    OnCheckInsideKS(inCheckKSSelectedLinks, inCheckKSRuleLinks);
                    break;
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                    // Decoded the same way as the inside check. The check then runs between
                    // documents for this form's SavedFormLink only.
                    var outCheckKSSelectedLinks = selectedValues[0].Keys.Select(l => Convert.ToInt32(l)).ToList();
                    var outCheckKSRuleLinks = new List<int>();
                    if (selectedValues[1].ContainsKey("RULES"))
                        outCheckKSRuleLinks = (List<int>)selectedValues[1]["RULES"];
                    OnCheckOutsideKS(base.SimpleModel.Identifier.SavedFormLink, outCheckKSSelectedLinks, outCheckKSRuleLinks);
                    break;
                case "AUTOFILL":
                    // The first entry holds LINK_GROUP, CLEAR_FORM and CALC_TOTAL. They are
                    // unboxed with direct casts, so the values must be boxed int and bool exactly.
                    // A boxed long or a string would throw InvalidCastException.
                    var autoFillParams = selectedValues[0];
                    var groupLink = (int)autoFillParams["LINK_GROUP"];
                    var clearForm = (bool)autoFillParams["CLEAR_FORM"];
                    var calcTotal = (bool)autoFillParams["CALC_TOTAL"];
                    OnAutoFill(groupLink, clearForm, calcTotal);
                    break;
                case "CONSOLIDATION":
                    // The dialog returns the chosen consolidation rules as a List<int> under
                    // RULES_LINKS in the first entry.
                    var ruleLinks = (List<int>)selectedValues[0]["RULES_LINKS"];
                    OnConsolidation(ruleLinks);
                    break;
                case "PRINT_OPTIONS":
                case "PRINT_PREVIEW":
                    // The dialog returns its option table under DATA. The report-to-tables map is
                    // not in the returned values. It is the same dictionary that was given as
                    // args.Current when the dialog was opened, read back from
                    // modifyingContext.Current and turned into the print reports table.
                    var printOptionsContext = selectedValues[0];
                    var printOptions = (DataTable)printOptionsContext["DATA"];
                    var printReportIds = (SerializableDictionary<int, string>)modifyingContext.Current;
                    var printReports = BuildPrintReportsTable(printReportIds);
                    var printArgs = new PrintReportEventArgs(base.SimpleModel)
                    {
                        PrintOptions = printOptions,
                        PrintReports = printReports,
                        PrintMode = PrintMode.PrintDialog
                    };
                    // PrintDialog is the default mode, and only PRINT_PREVIEW switches it to
                    // Preview. The comparison ignores case and uses the invariant culture, so
                    // "print_preview" also gives a preview.
                    if (string.Equals("PRINT_PREVIEW", modifyingContext.RelationID,
                                      StringComparison.InvariantCultureIgnoreCase))
                    {
                        printArgs.PrintMode = PrintMode.Preview;
                    }
                    // The whole first returned entry is passed on as well, copied into a
                    // string-keyed dictionary, next to the prepared PrintReportEventArgs.
                    OnPrintReport(printArgs, new SerializableDictionary<string>(printOptionsContext));
                    break;

                case "SHOW_PRINT_TOTAL_OPTIONS":
                    // DATA holds the total options. LINK_PRINT_FORM is optional, and so is
                    // LINK_TABLE, which is read from the context as a string-to-int dictionary.
                    // When LINK_TABLE is absent the table link stays null, and OnShowTotal then
                    // refreshes every open table of the form.
                    var showPrintTotalContext = selectedValues[0];
                    var totalOptions = (DataTable)showPrintTotalContext["DATA"];
                    int? totalPrintFormLink = null, link = null;
                    if (showPrintTotalContext.ContainsKey("LINK_PRINT_FORM"))
                    {
                        totalPrintFormLink = Convert.ToInt32(showPrintTotalContext["LINK_PRINT_FORM"]);
                    }

                    var tableIds = (SerializableDictionary<string, int>)modifyingContext.Current;
                    if (tableIds.ContainsKey("LINK_TABLE"))
                    {
                        link = tableIds["LINK_TABLE"];
                    }
                    OnShowTotal(totalOptions, totalPrintFormLink, link);
                    break;

                case "SVOD_USER_LIST":
                    // Adds each selected user to ReportUsers unless a row with that LINK_USER
                    // already exists, so choosing a user twice adds no duplicate. The filter puts
                    // the value in directly: LINK_USER 42 gives "[LINK_USER] = 42".
                    foreach (SerializableDictionary<string> item in selectedValues)
                    {

                        var userLink = item["LINK_USER"];
                        var filterString = string.Format("[{0}] = {1}", "LINK_USER", userLink);
                        var reportUserRows = base.SimpleModel.ReportUsers.Select(filterString);
                        /*
                         * Добавляем пользователя если его ещё нет в таблице перечня пользователей, к которым подключен отчёт
                         */
                        if (reportUserRows.Length == 0)
                        {
                            // A new row gets this task's link, the user's link and login, and both
                            // reminder flags off. EndEdit ends the row's edit, and Rows.Add then
                            // puts it into the table.
                            var newReportUser = base.SimpleModel.ReportUsers.NewRow();
                            newReportUser["LINK_TASK"] = base.SimpleModel.ReportTask.TaskLink;
                            newReportUser["LINK_USER"] = item["LINK_USER"];
                            newReportUser["LOGIN"] = item["LOGIN"];
                            newReportUser["REMIND_ON_SAVED_FORM_STATUS_CHANGE"] = false;
                            newReportUser["REMIND_ON_TASK_EDIT"] = false;
                            newReportUser.EndEdit();
                            base.SimpleModel.ReportUsers.Rows.Add(newReportUser);
                        }
                    }
                    break;
            }

            ((ISelectedView)base.View).Selected(sender, selectedValues, modifyingContext, base.SimpleModel);
        }

        /// <summary>
        /// Handles the end of a save in this order. First the outcome identifiers of the report and
        /// of each open table are updated, and the frame is raised. Next, any pending copy into the
        /// form runs and the error ID is recorded. The base handler and the table views come after
        /// that, and the report list is refreshed only on success.
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            var presenters = GetReportTablePresenters();
            // These updates come before the null checks below, so the report and table identifiers
            // change even when args or the save result turn out to be null.
            base.SimpleModel.ModifyOutcomeIdentifier();
            foreach (var presenter in presenters)
            {
                if (presenter.View != null)
                {
                    presenter.SimpleModel.ModifyOutcomeIdentifier();
                }
            }

            /*
             * Если отчет был открыт в отдельном фрейме то переводим его на передний план
             * 
             */
            if (base.ViewContext != null && SvodApplication.IsWebClient == false)
            {
                var context = base.ViewContext as FrameContext;
                if (context != null && context.Frame != null)
                {
                    base.ViewContext.BringToForeground(null, false);
                }
            }

            if (args == null)
            {
                Loggers.Main.Warn("[ReportPresenter2].OnSaved: args == null");
                return;
            }

            if (args.CompleteState != CompleteState.None)
            {
                Loggers.Main.Warn(string.Format("[ReportPresenter2].OnSaved: CompleteState == {0}",
                    args.CompleteState));
            }

            // Copying from CopyLink runs only once the form has a positive SavedFormLink. New
            // forms carry a negative link (see View_LoadSavedFormFiles), so the copy waits for a
            // save that assigned a real one. View_Copy is called directly with the view as sender.
            if (base.SimpleModel.Identifier.CopyLink.GetValueOrDefault(0) > 0 &&
                base.SimpleModel.Identifier.SavedFormLink > 0)
            {
                var copyArgs = new CopyReportDataEventArgs(base.SimpleModel)
                {
                    SourceReportLink = base.SimpleModel.Identifier.CopyLink.GetValueOrDefault(0),
                    DestinationReportLink = base.SimpleModel.Identifier.SavedFormLink
                };
                View_Copy(base.View, copyArgs);
            }

            if (args.SaveResult == null)
            {
                Loggers.Main.Warn("[ReportPresenter2].OnSaved: args.SaveResult == null");
                return;
            }
            // When the result is not an SvodSaveResult, reportSaved stays false and
            // SaveResultErrorID keeps its old value. ErrorID 0 counts as success, and any other
            // value as a logic error.
            var reportSaveResult = args.SaveResult as SvodSaveResult;
            bool reportSaved = false;
            if (reportSaveResult != null)
            {
                base.SimpleModel.SaveResultErrorID = reportSaveResult.ErrorID;
                reportSaved = reportSaveResult.ErrorID == 0;
            }
            // The base handler runs after the error ID is recorded on the model. It runs whatever
            // the result.
            base.OnSaved(sender, args);
            // Each open table view gets the same result, which may be null, through
            // IDataActualizationView, so the tables update their saved state together with the
            // report.
            foreach (var key in presenters)
            {
                var tableView = key.View;
                if (tableView != null)
                {
                    ((IDataActualizationView)tableView).OnOutcomeSaved(reportSaveResult);
                }
            }

            // The list refresh depends on success. Online, the desktop client reloads the report
            // task list in the background, and the web client skips it. Offline, the cached list
            // is reloaded from the data source.
            if (reportSaved)
            {
                if (ApplicationState.IsOffline == false)
                {
                    /*
                     * Обновляем список отчетов
                     */
                    if (SvodApplication.IsWebClient == false)
                    {
                        UpdateReportList();
                    }
                }
                else
                {
                    ReportTaskListPresenter.ReloadCacheList(base.DataSource);
                }
            }
            
            if (args.CompleteState != CompleteState.None)
            {
                Loggers.Main.Warn(string.Format("Ошибочный CompleteState в ReportPresenter.OnSaved: {0} ",
                    args.CompleteState));
            }
        }

        /// <summary>
        /// Removes the save-button handler before the base close, the reverse of OnOpened, which
        /// opens through the base first and then adds it.
        /// </summary>
        public override void OnClosed()
        {
            RemoveSaveButtonHandler();
            base.OnClosed();
        }

        public override void OnOpened(IViewState viewState)
        {
            base.OnOpened(viewState);
            AddSaveButtonHandler();
        }

        /// <summary>
        /// After a reload the save-button handler is added again for the current ReportUsers table.
        /// On the desktop, each open table of the form starts its own reload as well.
        /// </summary>
        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);
            AddSaveButtonHandler();

            var presenters = GetReportTablePresenters();
            foreach (var presenter in presenters)
            {
                if (SvodApplication.IsWebClient == false)
                {
                    presenter.BeginReload();
                }
            }
        }

        /// <summary>
        /// Passes the model's current ReportUsers table with the view to BaseSvodPresenterUtils.
        /// View_LoadTaskUsers calls the same utility after it reloads that table.
        /// </summary>
        private void AddSaveButtonHandler()
        {
            BaseSvodPresenterUtils.AddSaveButtonHandler(base.View, base.SimpleModel.ReportUsers);
        }

        private void RemoveSaveButtonHandler()
        {
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(base.View, base.SimpleModel.ReportUsers);
        }


        /// <summary>
        /// Scans the keys of ReportTableModel2 models opened with a view context identifier.
        /// Returns the first key whose model still exists and whose ReportTableIdentifier2 matches
        /// both this SavedFormLink and tableLink. Example: form 100 with table 7 matches only the
        /// key built for {SavedFormLink 100, TableLink 7}. Returns null when there are no keys or
        /// none matches.
        /// </summary>
        private ModelKey FindTableModelKey(int tableLink)
        {
            var savedFormLink = base.SimpleModel.Identifier.SavedFormLink;
            var keysList = SimpleModelProvider.GetModelKeys<ReportTableModel2>().Where(k => k.AdditionalKeyPart is ViewContextIdentifier).ToList();
            if (keysList.Any())
            {
                var modelKey = keysList.FirstOrDefault(key => {
                    var model = SimpleModelProvider.GetModel<ReportTableModel2>(key);
                    return model != null && ((ReportTableIdentifier2)key.OutcomeID).SavedFormLink == savedFormLink && ((ReportTableIdentifier2)key.OutcomeID).TableLink == tableLink;
                });
                return modelKey;
            }
            return null;
        }

        /// <summary>
        /// Returns the opened presenter for that table key, or null when the table is not open for
        /// this form.
        /// </summary>
        private ReportTablePresenter2 GetTablePresenter(int tableLink)
        {
            var modelKey = FindTableModelKey(tableLink);
            if (modelKey != null)
            {
                return DomainProvider.GetOpenedPresenter<ReportTablePresenter2>(modelKey);
            }
            return null;
        }

        /// <summary>
        /// Collects the opened presenters for every table model of this form, with the same filters
        /// as FindTableModelKey except for the table link. Never returns null: every miss gives an
        /// empty list. Callers still check View, because an opened presenter may have no view.
        /// </summary>
        private List<ReportTablePresenter2> GetReportTablePresenters()
        {
            var savedFormLink = base.SimpleModel.Identifier.SavedFormLink;
            var keysList = SimpleModelProvider.GetModelKeys<ReportTableModel2>().Where(k => k.AdditionalKeyPart is ViewContextIdentifier).ToList();
            if (keysList.Any())
            {
                var selectedKeysList = keysList.Where(key => {
                    var model = SimpleModelProvider.GetModel<ReportTableModel2>(key);
                    return model != null && ((ReportTableIdentifier2)key.OutcomeID).SavedFormLink == savedFormLink;
                }).ToList();

                if (selectedKeysList.Any())
                {
                    var presenters = selectedKeysList.Select(selectedKey => DomainProvider.GetOpenedPresenter<ReportTablePresenter2>(selectedKey)).Where(presenter => presenter != null).ToList();

                    if (presenters.Any())
                    {
                        return presenters;
                    }
                }
            }
            return new List<ReportTablePresenter2>();
        }

        /// <summary>
        /// Reloads the report task list in the background. The third argument is passed as true.
        /// </summary>
        private void UpdateReportList()
        {
            ReportTaskListPresenter.Reload(DataSource, ViewShowMode.Background, true);
        }

        #region Структура представлений

        /// <summary>
        /// Opens a saved form by its link in a new tab that is shown in the foreground.
        /// ResolvePresenter and BeginOpen do the loading.
        /// </summary>
        public static void OpenReport(DataSource dataSource, int savedFormLink, IViewState viewState)
        {
            var identifier = new ReportIdentifier2
            {
                SavedFormLink = savedFormLink
            };
            var context = new FrameContext(FrameType.Tab)
            {
                FrameInfo = new FrameInfo
                {
                    Text = "Форма"
                },
                ViewShowMode = ViewShowMode.Foreground
            };
            var presenter = DomainProvider.ResolvePresenter<ReportPresenter2>(dataSource, identifier, context);
            presenter.BeginOpen(viewState);
        }

        /// <summary>
        /// Opens the ID_FORM_PERIODS dictionary dialog for a form, with the SELECT outcome schema.
        /// FORM_ATTRIBUTES, LINK_BUDGET and LINK_ORGANIZATION are added to AdditionalParams only
        /// when they are given, so missing values leave no key at all.
        /// </summary>
        public static void TryOpenReportTemplate(DataSource dataSource, int formLink, int? budgetLink, int? organizationLink, string attributeLabel)
        {
            var identifier = new BaseDictionaryIdentifier2 { ObjectLinks = new List<int> { formLink }, AdditionalParams = new SerializableDictionary<string, object>(), OutcomeSchemaID = "SELECT" };
            if (string.IsNullOrEmpty(attributeLabel) == false)
            {
                identifier.AdditionalParams.Add("FORM_ATTRIBUTES", attributeLabel);
            }
            if (budgetLink.HasValue)
            {
                identifier.AdditionalParams.Add("LINK_BUDGET", budgetLink.Value);
            }
            if (organizationLink.HasValue)
            {
                identifier.AdditionalParams.Add("LINK_ORGANIZATION", organizationLink.Value);
            }
            var presenter = DomainProvider.ResolvePresenter<BaseDictionaryPresenter2>(dataSource, "ID_FORM_PERIODS", identifier,
                new FrameContext(FrameType.Dialog));
            presenter.BeginOpen();
        }
        #region Проверки КС

        /// <summary>
        /// Запустить процесс проверки внутридокументных кс
        /// </summary>
        /// <param name="groupLinks">Линки групп правил КС</param>
        /// <param name="ruleLinks">Линки правил КС</param>
        private void OnCheckInsideKS(List<int> groupLinks, List<int> ruleLinks)
        {
            // The desktop client gets a full HTML protocol and every other application type gets
            // only the HTML table. The null table list means the whole form is checked.
            var kprotocolType = Core.ApplicationContext.Current.ApplicationType == Core.ApplicationType.Client
                                    ? KSProtocolType.FullHtml
                                    : KSProtocolType.HtmlTable;
            CheckInsideKS(null, groupLinks, ruleLinks, kprotocolType);
        }

        /// <summary>
        /// Обработчик обрабатывающий собыитие запроса на проверку кс таблицы
        /// </summary>
        /// <param name="sender">Инициатор</param>
        /// <param name="args">Аргументы
        /// </param>
        private void OnCheckTableInsideKS(IReportView2 sender, CheckSumsTableProtocolEventArgs args)
        {
            // A single-table check: one table link, an empty group list, null rule links and the
            // table protocol. Because tableLinks is non-empty, CheckInsideKS reports back through
            // AfterCheckTableInsideKS.
            CheckInsideKS(new List<int> { args.TableLink }, new List<int>(), null,
                                           KSProtocolType.HtmlTable);
        }

        /// <summary>
        /// Запуск проверки внутридокументных КС
        /// </summary>
        /// <param name="tableLinks"></param>
        /// <param name="groupLinks"></param>
        /// <param name="ruleLinks"></param>
        /// <param name="protocolType"></param>
        private void CheckInsideKS(List<int> tableLinks, List<int> groupLinks, List<int> ruleLinks, KSProtocolType protocolType)
        {
            // Set inside the background step and read in the completion handler. The closure is
            // how the protocol gets from the worker to the view.
            string html = null;
            // DeferredCalculate is switched on for the web client. Every check here uses
            // CheckKSMode.All, whatever mode the dialog was opened with.
            var identifier = new ReportCalculationsIdentifier
                                 {
                                     DeferredCalculate = SvodApplication.IsWebClient,
                                     ActionType = ActionType.CheckInside,
                                     FormsLinks = new List<int> { base.SimpleModel.SavedForm.LinkSavedForm },
                                     TableLinks = tableLinks,
                                     ProtocolType = protocolType,
                                     GroupsLinks = groupLinks,
                                     RuleLinks = ruleLinks,
                                     CheckMode = CheckKSMode.All
                                 };
            /*
             * На сервере используется только шаблон
             */
            if (ApplicationContext.Current.ApplicationType == Core.ApplicationType.Server)
            {
                // On the server the check is run by opening a ReportCalculationsPresenter for this
                // identifier, and the method returns. No background command runs and no view
                // callback is made.
                var presenter = this.ResolveSimplePresenter<ReportCalculationsPresenter>(
                    "CHECK_SUMS_DOCUMENT_INSIDE", identifier);
                presenter.BeginOpen();
                return;
            }

            BeginBackgroundCommand("Проверка внутридокументных КС",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                        (IBackgroundHandler bgHandler, out object result, object[] pars) =>
                            {
                                result = null;
                                // Elsewhere a ReportCalculationsModel is resolved for the
                                // identifier. GetData runs the check and FullProtocol supplies the
                                // HTML.
                                var model = SimpleModelProvider.ResolveModel<ReportCalculationsModel>(DataSource,
                                    "CHECK_SUMS_DOCUMENT_INSIDE", identifier);
                                model.GetData();
                                html = model.FullProtocol;
                                return true;
                            }
                     ), new object[0])
            .OnCompleted((s2, e2) =>
                           {
                               // A non-empty table list reports through the table callback. A null
                               // or empty list reports through the whole-form callback. On failure
                               // only the error is shown, and neither callback runs.
                               if (tableLinks != null && tableLinks.Count > 0)
                               {
                                   View.AfterCheckTableInsideKS(html);
                               }
                               else
                               {
                                   View.AfterCheckInsideKS(html);
                               }
                           }
                    ).OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)), null);
        }


        #endregion

        /// <summary>
        /// Обработчик обрабатывающий событие проверки внутреннего соответствия страницы
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_CheckInsideKS(IReportView2 sender, ViewEventArgs args)
        {
            // Null groups and null rules are passed on, so the whole form is checked with no group
            // or rule filter.
            OnCheckInsideKS(null, null);
        }

        /// <summary>
        /// Обработчик запуск проверки внешнего соответствия
        /// </summary>
        /// <param name="savedFormLink">Линк отчета</param>
        /// <param name="groupLinks">Линки групп правил КС</param>
        /// <param name="ruleLinks">Линки правил КС</param>
        private void OnCheckOutsideKS(int savedFormLink, List<int> groupLinks, List<int> ruleLinks)
        {
            // The between-document check is run by ReportCalculationsPresenter for a one-element
            // list holding this form, with CheckKSMode.All.
            ReportCalculationsPresenter.CheckOutsideKS(this, new List<int> { savedFormLink }, groupLinks, ruleLinks, CheckKSMode.All);
        }

        /// <summary>
        /// Обработчик события запроса на расчет итогов
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void OnCalculateResults(IReportView2 sender, CalculateResultsEventArgs args)
        {
            // A null table link makes CalculateResult work on the whole form.
            CalculateResult(null);
        }

        /// <summary>
        /// Обработчик события запроса на расчет итогов отдельной таблицы
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void OnCalculateTableResult(IReportView2 sender, CalculateTableResultsEventArgs args)
        {
            // Passes the event's table link, so only that table is calculated and the view gets
            // AfterCalculateTableResults.
            CalculateResult(args.TableLink);
        }

        /// <summary>
        /// Calls BeforeCalculateResults on every open table view. Then it calculates in the
        /// background for this form, with a one-table list when tableLink has a value and null
        /// otherwise. Both completion and failure make the matching After call, so the view always
        /// leaves its calculating state.
        /// </summary>
        private void CalculateResult(int? tableLink)
        {
            var presenters = GetReportTablePresenters();
            foreach (var presenter in presenters)
            {
                var tableView = presenter.View;
                if (tableView != null)
                {
                    tableView.BeforeCalculateResults();
                }
            }

            var calculationModel = SimpleModelProvider.ResolveModel<ReportCalculationsModel>(DataSource);
            SvodSaveResult calculationResult = null;
            BeginBackgroundCommand("Расчет итогов...",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                        (IBackgroundHandler sender, out object result, object[] args) =>
                        {
                            // The result is kept in calculationResult as well as in result, so the
                            // completion handler can read its protocol.
                            calculationResult = calculationModel.CalculateResults(
                                sender,
                                new List<int> { base.SimpleModel.Identifier.SavedFormLink },
                                tableLink.HasValue ? new List<int> { tableLink.Value } : null).SaveResult;
                            result = calculationResult;
                            return true;
                        }
                     ), new object[0])
                .OnCompleted((sender2, e2) =>
                {
                    // The full protocol is shown only on the desktop client, and only when the
                    // calculation returned one.
                    if (calculationResult != null
                        && calculationResult.FullSaveResultProtocol != null
                        && SvodApplication.IsWebClient == false)
                    {
                        View.ShowProtocol(calculationResult.FullSaveResultProtocol.Protocol.ToString());
                    }

                    if (tableLink.HasValue)
                    {
                        View.AfterCalculateTableResults();
                    }
                    else
                    {
                        View.AfterCalculateResults();
                    }
                }
                ).OnFailed((sender3, e3) =>
                {
                    if (tableLink.HasValue == false)
                    {
                        View.AfterCalculateResults();
                    }
                    else
                    {
                        View.AfterCalculateTableResults();
                    }
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                }).OnProgress(OnProgress), null);
        }


        /// <summary>
        /// Passes the dialog's group, clear flag and total flag straight to AutoFill.
        /// </summary>
        private void OnAutoFill(int groupLink, bool clearForm, bool calcTotal)
        {
            AutoFill(groupLink, clearForm, calcTotal);
        }

        private void AutoFill(int groupLink, bool clearForm, bool calcTotal)
        {
            // Every open table view gets BeforeAutoFill before the work starts. AfterAutoFill is
            // called on the report view on both completion and failure.
            var presenters = GetReportTablePresenters();
            var calculationModel = SimpleModelProvider.ResolveModel<ReportCalculationsModel>(DataSource);
            DataTable autoFillResult = null;
            foreach (var presenter in presenters)
            {
                if (presenter.View != null)
                {
                    presenter.View.BeforeAutoFill();
                }
            }

            BeginBackgroundCommand("Автозаполнение формы...",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                        (IBackgroundHandler bghandler, out object result, object[] args) =>
                        {
                            var formLinks = new List<int> { base.SimpleModel.SavedForm.LinkSavedForm };
                            var calculationResult = calculationModel.AutoFill(formLinks, new List<int> { groupLink }, clearForm,
                                                 calcTotal);
                            // The output table is kept so the completion handler can decide
                            // whether there is a protocol to show.
                            autoFillResult = calculationResult.ReportOutputTable;
                            result = calculationResult;
                            return true;
                        }
                     ), new object[0])
                .OnCompleted((sender3, e3) =>
                {
                    // The protocol is shown only when the output table has rows. The "done"
                    // message box appears only when there was nothing to show. An empty or null
                    // output table therefore gives just the message, and one with rows gives just
                    // the protocol.
                    bool onlyIcon = true;
                    if (autoFillResult != null && autoFillResult.Rows.Count > 0)
                    {
                        onlyIcon = false;
                        View.ShowCheckSumsCalculationProtocol(autoFillResult);
                    }
                    View.AfterAutoFill();
                    if (onlyIcon)
                    {
                        ChooseBox.Show("Автозаполнение успешно выполнено", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.OnlyIcon);
                    }
                }
                ).OnFailed((sender4, e4) =>
                {
                    View.AfterAutoFill();
                    ErrorHelper.ShowAndLogError(e4.Message, e4);
                }), null);
        }

        private void OnConsolidation(List<int> ruleLinks)
        {
            Consolidate(ruleLinks);
        }

        private void Consolidate(List<int> ruleLinks)
        {
            // Every open table view gets BeforeConsolidation first. The report view gets
            // AfterConsolidation on both completion and failure, and a success message only on
            // completion.
            var presenters = GetReportTablePresenters();
            foreach (var presenter in presenters)
            {
                if (presenter.View != null)
                {
                    presenter.View.BeforeConsolidation();
                }
            }
            var calculationModel = SimpleModelProvider.ResolveModel<ReportCalculationsModel>(DataSource);
            BeginBackgroundCommand("Консолидация формы...",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                        (IBackgroundHandler bghandler, out object result, object[] args) =>
                        {
                            var formLinks = new List<int> { base.SimpleModel.SavedForm.LinkSavedForm };
                            // Consolidates this form with the chosen rule links. The result is
                            // handed to the background command and nothing reads it afterwards.
                            result = calculationModel.Consolidate(formLinks, ruleLinks);

                            return true;
                        }
                     ), new object[0])
                .OnCompleted((sender3, e3) =>
                {
                    View.AfterConsolidation();
                    ChooseBox.Show("Консолидация успешно выполнена", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.OnlyIcon);
                }
                ).OnFailed((sender4, e4) =>
                {
                    View.AfterConsolidation();
                    ErrorHelper.ShowAndLogError(e4.Message, e4);
                }), null);
        }

        /// <summary>
        /// обработчик события запроса на выполнение свода
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void OnSvod(IReportView2 sender, SimplySvodEventArgs args)
        {
            // Starts a svod of type Purposed for this form. The year, period type and period
            // number come from the report task, and the remaining filters are null.
            ReportCalculationsPresenter.Svod(this, ReportSvodType.Purposed, null, null, null, null, null,
                                             false, null, base.SimpleModel.ReportTask.Year, base.SimpleModel.ReportTask.PeriodType, base.SimpleModel.ReportTask.PeriodNumber,
                                             base.SimpleModel.SavedForm.LinkSavedForm, true, null);
        }

        /// <summary>
        /// Обработчик обрабатывающий событие выполнения последнего свода
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void OnLastSvod(IReportView2 sender, ViewEventArgs args)
        {
            // Same call as OnSvod, but with ReportSvodType.Last.
            ReportCalculationsPresenter.Svod(this, ReportSvodType.Last, null, null, null, null, null,
                              false, null, base.SimpleModel.ReportTask.Year, base.SimpleModel.ReportTask.PeriodType, base.SimpleModel.ReportTask.PeriodNumber,
                              base.SimpleModel.SavedForm.LinkSavedForm, true, null);
        }

        /// <summary>
        /// Обработчик события расчета формы
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void OnReportSvodCalc(IReportView2 sender, SimplySvodEventArgs args)
        {
            // StartCalculation receives the background handler. On completion the sender view gets
            // the save result, or a new empty SvodSaveResult when none came back, so
            // OnCalculateCompleted never receives null.
            SvodSaveResult saveResult = null;
            BeginBackgroundCommand("Запуск расчета...",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                        (IBackgroundHandler bghandler2, out object result2, object[] parameters2) =>
                        {
                            result2 = null;
                            saveResult = base.SimpleModel.StartCalculation(bghandler2,
                                base.SimpleModel.SavedForm.LinkSavedForm);
                            return true;
                        }
                     ), new object[0])
                    .OnProgress(OnProgress)
                    .OnCompleted((s2, e2) => sender.OnCalculateCompleted(saveResult ?? new SvodSaveResult()))
                    .OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
        }

        /// <summary>
        /// Обработчик обрабатывающий событие запроса на сохранение примечания
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_SaveNote(IReportView2 sender, SaveNoteEventArgs args)
        {
            // Saves the note from the event args in the background. The view gets OnNoteSaved only
            // after the save completes.
            BeginBackgroundCommand("Сохранение примечания",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                        (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                        {
                            result = null;
                            base.SimpleModel.SaveNote(args.Note);
                            return true;
                        }
                     ), new object[0])
                .OnCompleted((s3, e3) => View.OnNoteSaved())
                .OnFailed((s2, e2) => ErrorHelper.ShowAndLogError(e2.Message, e2)));
        }

        /// <summary>
        /// Обработчик обрабатывающий событие запроса на открытие таблицы
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_OpenReportTable(IReportView2 sender, OpenReportTableEventArgs args)
        {
            // A missing table link becomes 0 before it is passed on.
            OpenReportTable(args.HostContainer, args.TableLink.GetValueOrDefault(0), args.TableCell, args.NewActiveGroup);
        }

        private void OpenReportTable(IHostContainer container, int tableLink, ReportTableCell tableCell, ReportTableGroup group)
        {
            // The table view state copies the report's read-only flag and budget and organization
            // names, plus the target cell and group. The identifier pairs this form with the
            // table, which is what FindTableModelKey and GetReportTablePresenters match on later.
            var tableViewState = new ReportTableViewState { ReadOnly = base.SimpleModel.IsReadOnly, BudgetName = base.SimpleModel.ReportTask.BudgetName, OrganizationName = base.SimpleModel.ReportTask.OrganizationName, ReportTableCell = tableCell, NewActiveGroup = group };
            var identifier = new ReportTableIdentifier2 { SavedFormLink = base.SimpleModel.SavedForm.LinkSavedForm, TableLink = tableLink };

            this.ResolveSimplePresenter<ReportTablePresenter2>(identifier,
                                        new HostContainerContext(container)).BeginOpen(tableViewState);
        }

        /// <summary>
        /// Обработчик обрабатывающий событие запроса на загрузку информации о ответственных лицах по отчету
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_LoadReportUsers(IReportView2 sender, ViewEventArgs args)
        {
            // Reloads the report users in the background. The sender, not the stored View, gets
            // AfterLoadReportUsers(true) on completion.
            BeginBackgroundCommand("Обновление списка пользователей",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                        (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                        {
                            result = null;

                            base.SimpleModel.LoadReportUsers();
                            return true;
                        }
                    ), new object[0])
                .OnCompleted((s2, e2) => sender.AfterLoadReportUsers(true))
                .OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3))
                );
        }

        /// <summary>
        /// Обработчик обрабатывающий событие запроса на копирование данных в отчет
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_Copy(IReportView2 sender, CopyReportDataEventArgs args)
        {
            // CopyReport runs in the background with progress reports. ErrorID 0 tells the sender
            // the copy is done. Any other ID shows the protocol when it is not empty. A null
            // result gives no feedback.
            SvodSaveResult copyResult = null;
            BeginBackgroundCommand("Копирование отчета...",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                        (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                        {
                            result = null;
                            copyResult = base.SimpleModel.CopyReport();
                            return true;
                        }
                     ), new object[0])
                .OnCompleted((s2, e2) =>
                    {
                        if (copyResult != null)
                        {
                            if (copyResult.ErrorID == 0)
                            {
                                sender.ReportCopied();
                            }
                            else if (string.IsNullOrEmpty(copyResult.Protocol) == false)
                            {
                                View.ShowProtocol(copyResult.Protocol);
                            }
                        }
                    }
                    )
                .OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3))
                .OnProgress(OnProgress));
        }

        /// <summary>
        /// Обработчик обрабатывающий событие смены режима работы на только для чтения
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="e">Аргументы
        /// </param>
        private void View_ReadOnlyChanged(IReportView2 sender, ViewEventArgs e)
        {
            // The mode comes from the model's IsReadOnly at the time of the event, not from the
            // event args. Every open table view with a view is switched into or out of read-only
            // mode to match.
            var tablePresenters = GetReportTablePresenters();
            foreach (var pr in tablePresenters)
            {
                if (pr.View == null)
                {
                    continue;
                }
                if (base.SimpleModel.IsReadOnly)
                {
                    pr.View.EnterReadOnlyMode();
                }
                else
                {
                    pr.View.ExitReadOnlyMode();
                }
            }
        }

        /// <summary>
        /// Обработчик обрабатывающий событие загрузки всех таблиц
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_LoadAllTables(IReportView2 sender, ViewEventArgs args)
        {
            // The file name and writer are created before the command starts. The background step
            // writes the report into the writer's base stream and disposes it in finally, so the
            // file is closed even when printing throws. Only the desktop client then opens the
            // file with its associated program.
            var fileName = FileUtils.GetExcelFileName();
            var stream = new StreamWriter(fileName);
            BeginBackgroundCommand("Вывод отчета в excel...",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                        (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                        {
                            result = null;
                            try
                            {
                                base.SimpleModel.TryPrintReport(bgHandler, stream.BaseStream);
                            }
                            finally
                            {
                                stream.Dispose();
                            }
                            return true;
                        }
                     ), new object[0])
                .OnCompleted((s2, e2) =>
                {
                    if (SvodApplication.IsWebClient == false)
                    {
                        Process.Start(fileName);
                    }
                })
                .OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3))
                .OnProgress(OnProgress));
        }

        /// <summary>
        /// Обработчик события запроса анализа отчета на пораполнении
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_ReportAnalyze(IReportView2 sender, ViewEventArgs args)
        {
            // Opens the analysis presenter for the whole form in Report mode. The view state
            // carries only the report model, with no table, cell or row.
            var presenter = DomainProvider.ResolvePresenter<ReportTableAnalysisPresenter>(DataSource,
                                                                                          "REPORT_ANALYSIS",
                                                                                          new ReportTableAnalysisIdentifier
                                                                                              {
                                                                                                  SavedFormLink =
                                                                                                      base.SimpleModel.Identifier.
                                                                                                      SavedFormLink,
                                                                                                  AnalyzeMode = ReportAnalyzeMode.Report
                                                                                              });
            var viewState = ReportTablePresenter2.CreateAnalysisViewState(null, null, base.SimpleModel, null);
            presenter.BeginOpen(viewState);
        }

        /// <summary>
        /// Обработчик события запроса анализа таблицы на пораполнении
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_ReportTableAnalyze(IReportView2 sender, AnalyseReportTableEventArgs args)
        {
            var tableLink = args.TableLink;
            // Analysis is passed to the table presenter only when that table is open for this
            // form. Otherwise the request is dropped.
            var tablePresenter = GetTablePresenter(tableLink);
            if (tablePresenter != null)
            {
                tablePresenter.ViewReportAnalyze(tablePresenter.View, new ViewEventArgs(args.OutcomeInfo));
            }
        }

        /// <summary>
        /// Обработчик события запроса на загрузку информации об отчете на пораполнении
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_LoadReportInfo(IReportView2 sender, LoadReportInfoEventArgs args)
        {
            // Starts with a fixed placeholder text, which is what appears when the category is
            // none of the three handled below.
            var sb = new StringBuilder("Нет данных");
            BeginBackgroundCommand("Загрузка информации об отчете...",
                new BackgroundHandlerInViewContextBuilder(new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // Access options are loaded again from the calculated option values for
                    // ReportModel2.OPTION_CODES before the text is built, so the info reflects the
                    // current settings.
                    var accessOptions = LoadFormDataModel.GetCalculatedOptionsValues(DataSource, ReportModel2.OPTION_CODES, new LoadDataContext(false));
                    SimpleModel.Settings.SetReportAccessOptions(accessOptions);
                    switch (args.Category)
                    {
                        case ReportInfoCategory.Summary:
                            sb = this.SimpleModel.GetReportSummaryInfo(args);
                            break;
                        case ReportInfoCategory.System:
                            sb = this.SimpleModel.GetReportSystemInfo(args);
                            break;
                        case ReportInfoCategory.Statistics:
                            sb = this.SimpleModel.GetReportStatisticsInfo(args);
                            break;
                    }
                    return true;
                }), new object[0]).OnCompleted((s3, e3) =>
                {
                    // A getter may return null, and in that case nothing is shown.
                    if (sb != null)
                    {
                        View.ShowProtocol(sb.ToString());
                    }
                }).OnFailed((sender2, e2) => ErrorHelper.ShowAndLogError(e2.Message, e2)));
        }

        /// <summary>
        /// Обработчик события "Новый отчет"
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_TuneNewReport(IReportView2 sender, ViewEventArgs args)
        {
            // Tuning runs only when the task has attribute rows. It takes the view's report view
            // state, and no completion or failure handler is attached.
            var hasFormAttributes = base.SimpleModel.TaskAttributes != null && base.SimpleModel.TaskAttributes.Rows.Count > 0;
            if (hasFormAttributes)
            {
                BeginBackgroundCommand("Настройка нового отчета...",
                    new BackgroundHandlerInViewContextBuilder(
                        new BackgroundCommand(
                                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                {
                                    result = null;
                                    base.SimpleModel.TuneNewReport(View.ReportViewState);
                                    return true;
                                }
                            ), new object[0]));
            }
        }

        /// <summary>
        /// Обработчик события запроса на сохранение настроек пользователя
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_SetUserOptions(IReportView2 sender, SetUserOptionsEventArgs args)
        {
            // Saving user options is left to SvodOptionsPresenter2, given this presenter, the view
            // and the args.
            SvodOptionsPresenter2.SetUserOptions(this, View, args);
        }

        /// <summary>
        /// Обработчик события валидации отчета
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_ValidateSavedForm(IReportView2 sender, ReportValidateEventArgs args)
        {
            // Each open table gets BeforeValidate before the check and AfterValidate on
            // completion or failure.
            var tablePresenters = GetReportTablePresenters();
            tablePresenters.ForEach(t =>
            {
                if (t.View != null)
                {
                    t.View.BeforeValidate();
                }
            });
            // Starts as valid and is replaced by the model's result in the background step. The
            // completion handler is what reads it.
            var savedFormValidateResult = new SavedFormValidateResult(ValidateResult.Valid, SavedFormValidateErrorCode.None, string.Empty);
            BeginBackgroundCommand("Проверка отчета...",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                                (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                                {
                                    savedFormValidateResult = base.SimpleModel.ValidateSavedForm(args.Settings);
                                    result = null;
                                    return true;
                                }
                            ), new object[0])
                .OnCompleted((s2, e2) =>
                {
                    tablePresenters.ForEach(t =>
                    {
                        if (t.View != null)
                        {
                            t.View.AfterValidate();
                        }
                    });
                    // On a valid result, the task's time stamp is cleared when the task has
                    // changes, and a new form loses its IsNew flag. The task link is replaced with
                    // a new value from SvodConstants.GetFakeLink.
                    if (savedFormValidateResult.IsValid)
                    {
                        if (base.SimpleModel.ReportTask.HasChanges)
                        {
                            base.SimpleModel.ReportTask.TimeStamp = null;
                        }
                        if (base.SimpleModel.SavedForm != null)
                        {
                            if (base.SimpleModel.SavedForm.IsNew)
                            {
                                base.SimpleModel.SavedForm.IsNew = false;
                            }
                        }
                        base.SimpleModel.ChangeTaskLink(SvodConstants.GetFakeLink());
                    }
                    else
                    {
                        /*
                         * В случае невалидного исключительного состояния (см ValidateResult) по отчету следует
                         * вывести его окно на передний план с заколченным другими окнами
                         * Этого достаточно, по той причине, при невалидном состоянии, ревалидация приводит к показу окна с ошибкой
                         */
                        if (base.ViewContext != null)
                        {
                            base.ViewContext.BringToForeground(null, false);
                        }
                    }
                    // The view gets the result whether it is valid or not, after the table views
                    // have had AfterValidate.
                    View.AfterValidateSavedForm(savedFormValidateResult);
                }).OnFailed((s3, e3) =>
                {
                    tablePresenters.ForEach(t =>
                    {
                        if (t.View != null)
                        {
                            t.View.AfterValidate();
                        }
                    });
                    ErrorHelper.ShowAndLogError(e3.Message, e3);
                    
                    /*
                     * В случае неожиданных сеанс связи с бд нарушен и для того чтобы пользователь понимал что что-то явно пошло не так
                     * отработаем аналогично невалидному случаю (см выше)
                     */
                    if (base.ViewContext != null)
                    {
                        // After a failure the table views are released and the error is shown
                        // before the window is raised.
                        base.ViewContext.BringToForeground(null, false);
                    }
                }), new ViewContext.OverrideProperties
                         {
                             SuppressBringToForegroundMode = SuppressBringToForegroundMode.SuppressAll
                         });
        }

        /// <summary>
        /// Обработчик события начальной загрузки данных в окно замечания
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_LoadRouteSignList(IReportView2 sender, ViewEventArgs args)
        {
            StringBuilder protocol = null;
            BeginBackgroundCommand("Получение листа согласования...",
                new BackgroundHandlerInViewContextBuilder(new BackgroundCommand((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // The sign list is built for this form only and shown as a protocol, when it
                    // is not null.
                    protocol = LoadDataModel.GetSignList(DataSource, new List<int> { SimpleModel.Identifier.SavedFormLink });
                    return true;
                }), new object[0]).OnCompleted((s2, e2) =>
                {
                    if (protocol != null)
                    {
                        View.ShowProtocol(protocol.ToString());
                    }
                }).OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
        }

        /// <summary>
        /// Обработчик события запроса на вывод протокола
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_ShowEAISProtocol(IReportView2 sender, ViewEventArgs args)
        {
            var dt = default(DataTable);
            BeginBackgroundCommand("Получение протокола...",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                            (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                            {
                                // Export protocols are loaded for this form's link, and the view
                                // gets the table only when it is not null.
                                dt = LoadDataModel.GetExportToEAISProtocols(DataSource, new List<int> { SimpleModel.SavedForm.LinkSavedForm }, new LoadDataContext(false));
                                result = null;
                                return true;
                            }
                        ), new object[0])
                        .OnCompleted((s2, e2) =>
                        {
                            if (dt != null)
                            {
                                View.ShowExportToEAISProtocol(dt);
                            }
                        })
                        .OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
        }

        private void OnShowTotal(DataTable options, int? printFormLink, int? tableLink)
        {
            // The edit state is taken before the totals are added. If the form had no changes,
            // SetEditState(false) afterwards keeps the added total rows from marking it as edited.
            var hasChanges = View.HasChanges;
            BeginBackgroundCommand("Подготовка промежуточных итогов...",
                new BackgroundHandlerInViewContextBuilder(new BackgroundCommand(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        base.SimpleModel.ShowTotal(options, printFormLink, tableLink);
                        return true;
                    }), new object[0]).OnCompleted((s2, e2) =>
                    {
                        if (hasChanges == false) //Если не было изменений то ставим признак что нет
                        {
                            View.SetEditState(false);
                        }
                        var presenters = GetReportTablePresenters();
                        foreach (var presenter in presenters)
                        {
                            // A null tableLink updates every open table of the form. Otherwise
                            // only the table whose identifier has that TableLink gets
                            // AfterShowFakeTotalRows.
                            if (tableLink.HasValue == false || presenter.SimpleModel.Identifier.TableLink == tableLink.Value)
                            {
                                var tableView = presenter.View;
                                if (tableView != null)
                                {
                                    tableView.AfterShowFakeTotalRows();
                                }
                            }
                        }
                    }).OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
        }

        /// <summary>
        /// Обработчик события запроса на обновление информации о ответвеннных лицах
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_LoadTaskUsers(IReportView2 sender, ViewEventArgs args)
        {
            // Shows the users already loaded at once, then reloads them in the background. The
            // save-button handler is attached again for the reloaded table, and the view is
            // updated a second time on completion.
            if (base.SimpleModel.ReportUsers != null)
            {
                View.AfterLoadTaskUsers(base.SimpleModel.ReportUsers);
            }
            BeginBackgroundCommand("Загрузка ответственных лиц задачи...",
                               new BackgroundHandlerInViewContextBuilder(
                                   new BackgroundCommand(
                                       (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                       {
                                           base.SimpleModel.LoadTaskUsers();
                                           if (base.SimpleModel.ReportUsers != null)
                                           {
                                               BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, base.SimpleModel.ReportUsers);
                                           }
                                           result = null;
                                           return true;
                                       }
                                       ), new object[0]).
                                       OnCompleted((s2, e2) => View.AfterLoadTaskUsers(base.SimpleModel.ReportUsers)).
                                       OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3))
                                       );
        }

        /// <summary>
        /// Обработчик обрабатывающий событие запроса на загрузку информации о файлах отчета
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_LoadSavedFormFiles(IReportView2 sender, ViewEventArgs args)
        {
            // A cached file list is shown without a reload. A negative SavedFormLink marks an
            // unsaved form, which gets a message instead. Otherwise the list is loaded in the
            // background.
            if (base.SimpleModel.SavedFormFiles != null)
            {
                sender.AfterLoadSavedFormFiles();
                return;
            }
            //На случай если форма новая и мы сделали попытку загрузить файлы
            if (base.SimpleModel.Identifier.SavedFormLink < 0)
            {
                ChooseBox.Show("Недоступно для нового отчета. Сначала сохраните отчет.", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.OnlyIcon);
                return;
            }
            BeginBackgroundCommand("Получение списка файлов отчета...",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand(
                            (IBackgroundHandler handler, out object result, object[] parameters) =>
                            {
                                result = null;
                                base.SimpleModel.LoadSavedFormFiles();
                                return true;
                            }
                    ), new object[0]).
                    OnCompleted((s2, e2) => View.AfterLoadSavedFormFiles()).
                    OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3)));
        }

        /// <summary>
        /// The user asks to renew the lock of the report he works on.
        /// </summary>
        private void View_UpdateReportLock(IReportView2 sender, ViewEventArgs args)
        {
            throw new NotSupportedException("The lock of a saved report is shown in no part");
        }

        /// <summary>
        /// Обработчик обрабатывающий событие запроса на загрузку файла из табличной части
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_LoadFile(IReportView2 sender, LoadFileEventArgs args)
        {
            BaseSvodPresenterUtils.LoadFile(this, sender, args, base.SimpleModel.GetFile);
        }

        /// <summary>
        /// Обработчик обрабатывающий событие запроса на сохранение файлов в табличной части
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_SaveFile(IReportView2 sender, SaveFileEventArgs args)
        {
            // A null or empty path list ends the method before any background work starts.
            if (args.FilePathes == null || args.FilePathes.Count == 0)
            {
                return;
            }
            SvodSaveResult saveResult = null;

            BeginBackgroundCommand(string.Format("Сохранение файлов..."),
                                   new BackgroundHandlerInViewContextBuilder(
                                       new BackgroundCommand(
                                           (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                           {
                                               result = null;
                                               // A data set is built from the
                                               // ID_SAVED_FORM_FILE_LIST schema, and its
                                               // tabCellFile table gets one row per path that
                                               // exists. Missing paths are skipped without notice.
                                               var dataSet =
                                                   SvodEntitySchema.CreateDataSetByEntitySchema(
                                                       "ID_SAVED_FORM_FILE_LIST");
                                               var files = dataSet.Tables["tabCellFile"];
                                               foreach (var filePath in args.FilePathes)
                                               {
                                                   if (File.Exists(filePath))
                                                   {
                                                       var fileInfo = new FileInfo(filePath);
                                                       // Each file gets a new link from GetFakeLink, type 0
                                                       // and order 0. It is bound to the form, with DBNull
                                                       // for table, column and row, so it is a form-level
                                                       // file. The whole body is read into memory.
                                                       var fileLink = SvodConstants.GetFakeLink();
                                                       var newRow = files.NewRow();
                                                       newRow["LINK_FILE"] = fileLink;
                                                       newRow["TYPE"] = (byte)0;
                                                       newRow["LINK_SAVED_FORM"] =
                                                           base.SimpleModel.Identifier.SavedFormLink;
                                                       newRow["LINK_TABLE"] = DBNull.Value;
                                                       newRow["LINK_COL"] = DBNull.Value;
                                                       newRow["LINK_SAVED_ROW"] = DBNull.Value;
                                                       newRow["ORDER"] = 0;
                                                       newRow["NAME"] = fileInfo.Name;
                                                       newRow["BODY"] =
                                                           File.ReadAllBytes(fileInfo.FullName);
                                                       files.Rows.Add(newRow);
                                                   }
                                               }
                                               saveResult = SaveDataModel.SaveSavedFormFiles(DataSource, dataSet);
                                               return true;
                                           }
                                       ), new object[0]).
                                       OnCompleted((s2, e2) =>
                                                       {
                                                           // Only a non-zero ErrorID is reported through
                                                           // OnOutcomeSaved. In every case the cached list is
                                                           // reset, so View_LoadSavedFormFiles skips its cached
                                                           // shortcut and loads the list again.
                                                           if ((saveResult != null) && (saveResult.ErrorID != 0))
                                                           {
                                                               View.OnOutcomeSaved(saveResult);
                                                           }
                                                           base.SimpleModel.ResetSavedFormFiles();
                                                           View_LoadSavedFormFiles(View, new ViewEventArgs(base.SimpleModel));
                                                       }).
                                       OnFailed((s3, e3) =>
                                                    {
                                                        // On failure the list is also reset and reloaded
                                                        // before the error is shown, so the view does not
                                                        // keep a stale list.
                                                        base.SimpleModel.ResetSavedFormFiles();
                                                        View_LoadSavedFormFiles(View, new ViewEventArgs(base.SimpleModel));
                                                        ErrorHelper.ShowAndLogError(e3.Message, e3);
                                                    })
                                       );
       }

        /// <summary>
        /// Обработчик обрабатывающий событие сохранения изменений в табличной части
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_SaveFileListChanges(IReportView2 sender, ViewEventArgs args)
        {
            // GetChanges returns null when the file table has no changes, and then nothing is
            // saved.
            var changes = base.SimpleModel.SavedFormFiles.GetChanges();
            if (changes == null)
            {
                return;
            }
            SvodSaveResult saveResult = null;
            BeginBackgroundCommand("Сохранение файлов...",
                                   new BackgroundHandlerInViewContextBuilder(
                                       new BackgroundCommand(
                                           (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                                           {
                                               result = null;
                                               var dataSet = SvodEntitySchema.CreateDataSetByEntitySchema("ID_SAVED_FORM_FILE_LIST");
                                               var files = dataSet.Tables["tabCellFile"];
                                               // Only deleted rows are sent. Added and modified
                                               // rows in the changes are ignored.
                                               foreach (var row in changes.Rows)
                                               {
                                                   if (((DataRow)row).RowState == DataRowState.Deleted)
                                                   {
                                                       var newRow = files.NewRow();
                                                       // A deleted row can be read only through its
                                                       // Original version, which is why LINK_FILE is taken
                                                       // that way.
                                                       newRow["LINK_FILE"] = ((DataRow)row)["LINK_FILE", DataRowVersion.Original];
                                                       newRow["TYPE"] = (byte)0;
                                                       newRow["LINK_SAVED_FORM"] = base.SimpleModel.Identifier.SavedFormLink;
                                                       files.Rows.Add(newRow);
                                                       // AcceptChanges marks the new row Unchanged, and
                                                       // Delete then marks it Deleted. The save therefore
                                                       // sends a delete for that LINK_FILE and no insert.
                                                       newRow.AcceptChanges();
                                                       newRow.Delete();
                                                   }
                                               }
                                               saveResult = SaveDataModel.SaveSavedFormFiles(DataSource, dataSet);
                                               return true;
                                           }
                                       ), new object[0]).
                                       OnCompleted((s2, e2) =>
                                       {
                                           // A non-zero ErrorID is shown as logic errors. Either
                                           // way the list is reset and loaded again from the
                                           // source.
                                           if ((saveResult != null) && (saveResult.ErrorID != 0))
                                           {
                                               View.ShowLogicErrors(saveResult);
                                           }
                                           base.SimpleModel.ResetSavedFormFiles();
                                           View_LoadSavedFormFiles(View, new ViewEventArgs(base.SimpleModel));
                                       }).
                                       OnFailed((s3, e3) =>
                                       {
                                           base.SimpleModel.ResetSavedFormFiles();
                                           View_LoadSavedFormFiles(View, new ViewEventArgs(base.SimpleModel));
                                           ErrorHelper.ShowAndLogError(e3.Message, e3);
                                       })
                                       );
        }

        /// <summary>
        /// Обработчик обрабатывающий событие запроса о выполнении операции над списком текстовых объектов
        /// </summary>
        /// <param name="sender">Инициатор события</param>
        /// <param name="args">Аргументы
        /// </param>
        private void View_GroupOperation(IReportView2 sender, ObjectGroupOperationEventArgs args)
        {
            // Table operations take the first object link as the table link. They run only when
            // that table's presenter is open with a model, an outcome and a view, and otherwise
            // they are dropped. EXPORT passes every object link to the export presenter. Other
            // codes are ignored.
            switch (args.OperationCode)
            {
                case "ROW_ANALYSIS":
                case "CELL_ANALYSIS":
                case "CELL_CALC_ANALYSE":
                case "ABOUT_TABLE":
                case "ABOUT_CELL":
                case "ABOUT_TIME":
                case "PRINT_TABLE":
                case "DETALIZE_IN_SMETA":
                    var tableLink = args.ObjectLinks[0];
                    var tablePresenter = GetTablePresenter(tableLink);
                    if (tablePresenter != null && tablePresenter.SimpleModel != null && tablePresenter.SimpleModel.Outcome != null && tablePresenter.View != null)
                    {
                        switch (args.OperationCode)
                        {
                            case "ROW_ANALYSIS":
                                tablePresenter.View.TryAnalizeActiveRow();
                                break;
                            case "CELL_ANALYSIS":
                                tablePresenter.View.TryAnalizeActiveCell();
                                break;
                            case "CELL_CALC_ANALYSE":
                                tablePresenter.View.TryAnalyzeActiveCellCalc();
                                break;
                            case "ABOUT_TABLE":
                                tablePresenter.View.TryShowTableInfo();
                                break;
                            case "ABOUT_CELL":
                                tablePresenter.View.TryShowCellInfo();
                                break;
                            case "ABOUT_TIME":
                                tablePresenter.View.TryShowTableOpenInfo();
                                break;
                            case "PRINT_TABLE":
                                tablePresenter.View.TryPrintTable();
                                break;
                            case "DETALIZE_IN_SMETA":
                                tablePresenter.View.TryDetalizeTableCellInSmeta();
                                break;
                        }
                    }
                    break;
                case "EXPORT":
                    SavedFormExportPresenter2.ExportReports(base.DataSource, args.ObjectLinks);
                    break;
            }
        }

        #endregion
    }
}
