/*
 * Runs the editor for one saved report form. View events are wired to handlers, and most handlers
 * do their model work through BeginBackgroundCommand, then call back into the view when the work
 * completes or report errors through Tasks.SaveAndShowSvodError. The presenter also drives the
 * child table presenters opened for the same form: it finds them through ModelSeeker by matching
 * SavedFormLink and passes them save results, read-only changes, validation and calculation
 * notices. Selection dialogs take two steps: GetSelectablePresenterKey picks the dialog for a
 * relation ID, and OnValuesSelected applies what the user chose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using ICSharpCode.SharpZipLib.Zip;

using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.Data.Enums;
using Allabex.Core.Data.EventArguments;
using Allabex.Core.Data.Reports;
using Allabex.Core.Data.Sql;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Enums;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.SelectContexts;
using Allabex.Core.Identifiers;
using Allabex.Core.Loading;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.ReportManager.Enumerators;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Storage;
using Allabex.Core.Storage.Base;
using Allabex.Core.Storage.Identifiers;
using Allabex.Core.Tasks;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.FileArchive.DomainObjects.OutcomeIdentifiers;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainModels.Report.EDS;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.DomainObjects.Adapters.Options;
using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.Adapters.Report.SavedForm;
using Allabex.Svod.DomainObjects.Adapters.Tuning;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Calculation;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Options;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.BPMSContext;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.DomainPresenters.Presenters.EDS;
using Allabex.Svod.DomainPresenters.Presenters.Options;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.DomainPresenters.Supplement;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.ModelAdapters;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.EscapeSettingsObjects;
using Allabex.Svod.Utils.Localization;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.BudgetHierarchy;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Structures.EDS;
using Allabex.Svod.Utils.Structures.Report;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Structures.Report.TaskList;
using Allabex.Svod.Utils.Structures.Report.TaskList.Verification;
using Allabex.Svod.Utils.Structures.ReportStruct;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Validation;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Svod.Views.UI.Utils;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;

    /// <summary>
    /// Презентер редактора по отчетной форме (v2)
    /// </summary>
    public partial class ReportPresenter :
        BaseSvodSimplePresenter<IReportView, ReportModel>
    {
        #region Overrides of SimplePresenter

        /// <summary>
        /// Calls the base first, then attaches every view event this presenter handles. Each +=
        /// here has a matching -= in UnsubscribeFromViewEvents. A new event must be added to both
        /// lists, or its handler stays attached after the presenter unsubscribes.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            View.CalculateResults += OnCalculateResults;
            View.CalculateTableResults += OnCalculateTableResult;
            View.Svod += OnSvod;
            View.LastSvod += OnLastSvod;
            View.ReportSvodCalc += OnReportSvodCalc;
            View.ValidateSavedForm += View_ValidateSavedForm;
            View.SaveNote += View_SaveNote;
            View.LoadReportUsers += View_LoadReportUsers;
            View.OpenReportTable += View_OpenReportTable;
            View.Copy += View_Copy;
            View.ReadOnlyChanged += View_ReadOnlyChanged;
            View.LoadAllTables += View_LoadAllTables;
            View.UpdateReportLock += View_UpdateReportLock;
            View.ReportAnalyze += View_ReportAnalyze;
            View.ReportTableAnalyze += View_ReportTableAnalyze;
            View.LoadReportInfo += View_LoadReportInfo;
            View.TuneNewReport += View_TuneNewReport;
            View.SetUserOptions += View_SetUserOptions;
            View.LoadRouteSignList += View_LoadRouteSignList;
            View.ShowEAISProtocol += View_ShowEAISProtocol;
            View.LoadTaskUsers += View_LoadTaskUsers;
            View.LoadSavedFormFiles += View_LoadSavedFormFiles;
            View.LoadFile += View_LoadFile;
            View.SaveFile += View_SaveFile;
            View.SaveFileListChanges += View_SaveFileListChanges;
            View.GroupOperation += View_GroupOperation;
        }

        /// <summary>
        /// Mirrors SubscribeToViewEvents in reverse layering: this presenter detaches its own
        /// handlers before the base class detaches its handlers. The order of the individual -=
        /// lines does not matter, but the set must equal the set attached in SubscribeToViewEvents.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            View.CalculateResults -= OnCalculateResults;
            View.Svod -= OnSvod;
            View.LastSvod -= OnLastSvod;
            View.ReportSvodCalc -= OnReportSvodCalc;
            View.CalculateTableResults -= OnCalculateTableResult;
            View.ValidateSavedForm -= View_ValidateSavedForm;
            View.SaveNote -= View_SaveNote;
            View.OpenReportTable -= View_OpenReportTable;
            View.LoadReportUsers -= View_LoadReportUsers;
            View.Copy -= View_Copy;
            View.ReadOnlyChanged -= View_ReadOnlyChanged;
            View.LoadAllTables -= View_LoadAllTables;
            View.UpdateReportLock -= View_UpdateReportLock;
            View.ReportAnalyze -= View_ReportAnalyze;
            View.ReportTableAnalyze -= View_ReportTableAnalyze;
            View.LoadReportInfo -= View_LoadReportInfo;
            View.TuneNewReport -= View_TuneNewReport;
            View.SetUserOptions -= View_SetUserOptions;
            View.LoadRouteSignList -= View_LoadRouteSignList;
            View.ShowEAISProtocol -= View_ShowEAISProtocol;
            View.LoadTaskUsers -= View_LoadTaskUsers;
            View.LoadSavedFormFiles -= View_LoadSavedFormFiles;
            View.LoadFile -= View_LoadFile;
            View.SaveFile -= View_SaveFile;
            View.SaveFileListChanges -= View_SaveFileListChanges;
            View.GroupOperation -= View_GroupOperation;
            base.UnsubscribeFromViewEvents();
        }
        
        /// <summary>
        /// Builds the key that opens the dialog for a selection request. The key holds the dialog
        /// presenter type, the relation ID stored in the key, the outcome identifier and a frame
        /// context. Several cases build their own identifier from the current ReportTask instead of
        /// using selectingViewArgs.OutcomeIdentifier. The chosen values come back through
        /// OnValuesSelected.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                // The hierarchy is opened as of the end of the report's period.
                // DateUtils.GetPeriodEnd receives the task's period type, period number and year,
                // and its result becomes the identifier's Version.
                case RelationIDs.BUDGET_HIERARCHY:
                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter), RelationIDs.BUDGET_HIERARCHY, new BudgetHierarchyIdentifier
                    {
                        Version = DateUtils.GetPeriodEnd((int)SimpleModel.ReportTask.PeriodType, SimpleModel.ReportTask.PeriodNumber, SimpleModel.ReportTask.Year)
                    }, new FrameContext(FrameType.ADVANCED));
                case RelationIDs.CHECK_KS:
                    return new SelectablePresenterKey(typeof(ReportCalculationsSettingsPresenter), RelationIDs.CHECK_KS, selectingViewArgs.OutcomeIdentifier, 
                        new FrameContext(FrameType.ADVANCED) { FrameInfo = new FrameInfo { Text = "Проверка внутридокументных КС" } });
                case "CHECK_MDKS":
                    return new SelectablePresenterKey(typeof(ReportCalculationsSettingsPresenter), RelationIDs.CHECK_KS, selectingViewArgs.OutcomeIdentifier, 
                        new FrameContext(FrameType.ADVANCED) { FrameInfo = new FrameInfo { Text = "Проверка междокументных КС" } });
                // Current is expected to be a dictionary that holds LINK_ATTRIBUTE. When that
                // attribute link is present in the attributes manager, the attribute's name
                // becomes the frame caption. When it is not present, or Current is some other
                // type, context stays null and the dialog key is built with a null view context.
                case RelationIDs.UNIDICT_SELECT:
                    ViewContext context = null;
                    if (selectingViewArgs.Current is SerializableDictionary<string, object>)
                    {
                        int i = Convert.ToInt32(((SerializableDictionary<string, object>)selectingViewArgs.Current)["LINK_ATTRIBUTE"]);
                        if (SimpleModel.ReportAttributesManager.AttributesDictionary.ContainsKey(i))
                        {
                            context =
                                new FrameContext(FrameType.ADVANCED)
                                    {
                                        FrameInfo = new FrameInfo
                                            {
                                                Text =
                                                    SimpleModel.ReportAttributesManager.AttributesDictionary[i].Name
                                            }
                                    };
                        }
                    }
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter), selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier, context);
                // Current must be a SavedFormOpenInfo, otherwise the cast throws
                // InvalidCastException. The settings identifier carries that one form and its link
                // with ActionType AUTOFILL. The key uses the relation name "REPORT_AUTOFILL"
                // instead of RelationIDs.AUTOFILL.
                case RelationIDs.AUTOFILL:
                    SavedFormOpenInfo formInfo = (SavedFormOpenInfo)selectingViewArgs.Current;
                    ReportCalculationsSettingsIdentifier identifier = new ReportCalculationsSettingsIdentifier
                    {
                        SavedForms = new List<SavedFormOpenInfo> { formInfo },
                        ObjectLinks = new List<int> { formInfo.SavedFormLink },
                        ActionType = ActionType.AUTOFILL
                    };
                    FrameContext ctx = new FrameContext(FrameType.ADVANCED) { FrameInfo = new FrameInfo { Text = "Автозаполнение" } };
                    return new SelectablePresenterKey(typeof(ReportCalculationsSettingsPresenter), "REPORT_AUTOFILL", identifier, ctx);
                // Print, preview and sending to the archive share one options dialog, and the key
                // always carries RelationIDs.PRINT_OPTIONS. The form descriptor is built from this
                // presenter's DataSource and the current identifier and task. OnValuesSelected
                // later decides between printing, preview and archive export by the relation ID.
                case RelationIDs.PRINT_OPTIONS:
                case RelationIDs.PRINT_PREVIEW:
                case RelationIDs.SEND_TO_EARC:
                    PrintOptionsIdentifier optionsIdentifier =
                        new PrintOptionsIdentifier(
                            new List<SavedFormOpenInfo> {
                                new SavedFormOpenInfo
                                    {
                                        DataSource = DataSource,
                                        SavedFormLink = SimpleModel.Identifier.SavedFormLink,
                                        TaskLink = SimpleModel.ReportTask.TaskLink,
                                        FormLink = SimpleModel.ReportTask.FormLink,
                                        FormCode = SimpleModel.ReportTask.FormCode
                                    }
                            });
                    FrameContext frameContext = new FrameContext(FrameType.ADVANCED) { FrameInfo = new FrameInfo { Text = "Настройки печати" } };
                    return new SelectablePresenterKey(typeof(PrintOptionsPresenter), RelationIDs.PRINT_OPTIONS, optionsIdentifier, frameContext);
                // Same form descriptor as the print case, but Mode is FAKETOTAL, so the options
                // dialog is opened for subtotal settings instead of printing.
                case RelationIDs.SHOW_PRINT_TOTAL_OPTIONS:
                    PrintOptionsIdentifier totaloptionsIdentifier =
                        new PrintOptionsIdentifier(
                            new List<SavedFormOpenInfo>
                                {
                                    new SavedFormOpenInfo
                                        {
                                            DataSource = DataSource,
                                            SavedFormLink = SimpleModel.Identifier.SavedFormLink,
                                            TaskLink = SimpleModel.ReportTask.TaskLink,
                                            FormLink = SimpleModel.ReportTask.FormLink,
                                            FormCode = SimpleModel.ReportTask.FormCode
                                        }
                                }) { Mode = PrintOptionsMode.FAKETOTAL };
                    FrameContext totalframeContext = new FrameContext(FrameType.ADVANCED) { FrameInfo = new FrameInfo { Text = "Настройки промежуточных итогов" } };
                    return new SelectablePresenterKey(typeof(PrintOptionsPresenter), RelationIDs.PRINT_OPTIONS, totaloptionsIdentifier, totalframeContext);
                case "SVOD_USER_LIST":
                    return new SelectablePresenterKey(typeof(Admin.UserAdmPresenter), selectingViewArgs.RelationID, selectingViewArgs.OutcomeIdentifier, 
                        new FrameContext(FrameType.ADVANCED) { FrameInfo = new FrameInfo { Text = "Пользователи" } });
                // Signature information for the whole form: the single SavedFormInfo of the model
                // is wrapped in a SavedFormsDictionaryIdentifier.
                case RelationIDs.REPORT_EDS_INFO_MODEL:
                    return new SelectablePresenterKey(typeof(ReportEdsInfoPresenter), RelationIDs.REPORT_EDS_INFO_MODEL, new SavedFormsDictionaryIdentifier { SavedForms = new List<SavedFormOpenInfo>() { SimpleModel.SavedFormInfo } },
                        new FrameContext(FrameType.ADVANCED) { FrameInfo = new FrameInfo { Text = "Информация об ЭП" } });
                // Signature information for attached files. selectingViewArgs.Current is passed
                // unchanged under Names.LINK_FILE, and the form link goes in ObjectLinks. The HTML
                // case that follows differs only in ShowAsHtml.
                case RelationIDs.SHOW_FILE_EDS_INFO:
                    return new SelectablePresenterKey(typeof(ReportEdsFileInfoPresenter), null, new BaseDictionaryIdentifier
                    {
                        ObjectLinks = new List<int> { SimpleModel.Identifier.SavedFormLink },
                        AdditionalParams = new SerializableDictionary<string, object> 
                        { 
                            { Names.LINK_FILE, selectingViewArgs.Current }
                        }
                    },
                        new FrameContext(FrameType.ADVANCED) { FrameInfo = new FrameInfo { Text = "Информация об ЭП" } });
                case RelationIDs.SHOW_FILE_EDS_INFO_HTML:
                    return new SelectablePresenterKey(typeof(ReportEdsFileInfoPresenter), null, new BaseDictionaryIdentifier
                    {
                        ObjectLinks = new List<int> { SimpleModel.Identifier.SavedFormLink },
                        AdditionalParams = new SerializableDictionary<string, object> 
                        { 
                            { Names.LINK_FILE, selectingViewArgs.Current }
                        },
                        ShowAsHtml = true
                    },
                        new FrameContext(FrameType.ADVANCED) { FrameInfo = new FrameInfo { Text = "Информация об ЭП" } });
                // Any relation ID without a case here throws, so every selection the view or
                // View_GroupOperation can raise needs a case in this switch.
                default:
                    throw new NotSupportedException(selectingViewArgs.RelationID);
            }
        }

        /// <summary>
        /// Applies the user's choice from a dialog that GetSelectablePresenterKey opened. Most
        /// cases read only selectedValues[0]. Whatever case runs, View.Select at the end always
        /// gets the same arguments, so the view also sees selections this switch does not handle.
        /// </summary>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case RelationIDs.UNIDICT_SELECT:
                    // The model turns the picked dictionary item into a DataRow for the attribute.
                    // The row is attached to the first selected value under SET_ATTR_ROW, so
                    // View.Select at the end of the method can apply it.
                    int link = DictionaryHelper.GetIntValue(modifyingContext.Current as SerializableDictionary<string, object>, "LINK_ATTRIBUTE");
                    DataRow row = SimpleModel.ProcessSelectedAttributeRow(link, selectedValues[0]);
                    selectedValues[0].Add("SET_ATTR_ROW", row.ToDictionary());
                    break;
                case RelationIDs.BUDGET_HIERARCHY:
                    // Copies budget and organization data from the first selected row into
                    // ReportTask. The two nullable links become null when the source value is
                    // null, DBNull or empty. Text fields are trimmed; for example, " 0101 " is
                    // stored as "0101".
                    SimpleModel.ReportTask.BudgetLink = Convert.ToInt32(selectedValues[0]["LINK_BUDGET"]);
                    SimpleModel.ReportTask.BudgetHierarchyLink = Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(selectedValues[0]["LINK_BUDGET_HIERARCHY"])
                                                                     ? new int?()
                                                                     : Convert.ToInt32(selectedValues[0]["LINK_BUDGET_HIERARCHY"]);
                    SimpleModel.ReportTask.BudgetTypeLink = Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(selectedValues[0]["LINK_BUDGET_TYPE"])
                                                                     ? new int?()
                                                                     : Convert.ToInt32(selectedValues[0]["LINK_BUDGET_TYPE"]);
                    SimpleModel.ReportTask.BudgetCode = selectedValues[0]["BUDGET_CODE"].ToString().Trim();
                    SimpleModel.ReportTask.BudgetName = selectedValues[0]["BUDGET_NAME"].ToString().Trim();
                    SimpleModel.ReportTask.OrganizationLink = Convert.ToInt32(selectedValues[0]["LINK_ORGANIZATION"]);
                    SimpleModel.ReportTask.OrganizationCode = selectedValues[0]["ORGANIZATION_CODE"].ToString().Trim();
                    SimpleModel.ReportTask.OrganizationName = selectedValues[0]["ORGANIZATION_NAME"].ToString().Trim();
                    SimpleModel.ReportTask.OrganizationNameShort =
                        selectedValues[0]["ORGANIZATION_NAME_SHORT"].ToString().Trim();
                    // Updates the display rows in ReportInfo whose CODE equals the
                    // LINK_ORGANIZATION name, and after that the LINK_BUDGET row. VALUE is written
                    // as "[code] name"; for example, organization code 0101 with short name Alpha
                    // gives "[0101] Alpha". Only the first matching row is changed, and nothing
                    // happens when no row matches.
                    var rows = SimpleModel.ReportInfo.Select(string.Format("[{0}] = '{1}'", "CODE", Names.LINK_ORGANIZATION));
                    if (rows.Length > 0)
                    {
                        rows[0]["VALUE"] =
                            string.Format("[{0}] {1}", SimpleModel.ReportTask.OrganizationCode, SimpleModel.ReportTask.OrganizationNameShort);
                        rows[0].EndEdit();
                    }
                    rows = SimpleModel.ReportInfo.Select(string.Format("[{0}] = '{1}'", "CODE", Names.LINK_BUDGET));
                    if (rows.Length > 0)
                    {
                        rows[0]["VALUE"] = string.Format("[{0}] {1}", SimpleModel.ReportTask.BudgetCode, SimpleModel.ReportTask.BudgetName);
                        rows[0].EndEdit();
                    }
                    // Open table views also get the budget selection, so they can apply the new
                    // budget and organization to their own data.
                    foreach (ReportTablePresenter presenter in GetReportTablePresenters())
                    {
                        if(presenter.View != null)
                        {
                            presenter.View.Select(sender, selectedValues, modifyingContext, SimpleModel);
                        }
                    }
                    break;
                // The dialog returns its check settings as a SavedFormCheckKSContext under CONTEXT
                // in the first selected value. The CHECK_MDKS case below reads the same entry but
                // starts the inter-document check.
                case RelationIDs.CHECK_KS:
                    SavedFormCheckKSContext checkContext = (SavedFormCheckKSContext)selectedValues[0]["CONTEXT"];
                    CheckInsideKS(checkContext);
                    break;
                case "CHECK_MDKS":
                    checkContext = (SavedFormCheckKSContext)selectedValues[0]["CONTEXT"];
                    OnCheckMDKS(checkContext);
                    break;
                case RelationIDs.AUTOFILL:
                    SavedFormAutoFillContext autoFillContext = (SavedFormAutoFillContext)selectedValues[0]["CONTEXT"];
                    OnAutoFill(autoFillContext);
                    break;
                case RelationIDs.PRINT_OPTIONS:
                case RelationIDs.PRINT_PREVIEW:
                case RelationIDs.SEND_TO_EARC:
                    // The options table comes back under DATA. The print descriptor starts out in
                    // PRINT mode with no format set, for this form only. The checks below may
                    // switch the format or mode before OnPrintReport receives the descriptor and
                    // the whole options dictionary.
                    SerializableDictionary<string> printOptions = selectedValues[0];
                    DataTable printOptionsTable = (DataTable)printOptions["DATA"];
                    SavedFormPrintInfo printInfo =
                        new SavedFormPrintInfo
                            {
                                SavedFormLink = SimpleModel.Identifier.SavedFormLink,
                                TaskLink = SimpleModel.ReportTask.TaskLink,
                                FormLink = SimpleModel.ReportTask.FormLink,
                                FormCode = SimpleModel.ReportTask.FormCode, DataSource = DataSource
                            };
                    PrintReportEventArgs printReportContext =
                        new PrintReportEventArgs
                            {
                                PrintOptions = printOptionsTable, 
                                SavedForms = new List<SavedFormPrintInfo> { printInfo },
                                PrintMode = PrintMode.PRINT
                            };
                    // Relation IDs are compared ignoring case. Preview only changes the report
                    // format to NTK. Sending to the archive changes both the print mode to
                    // FOR_EARCHIVE_JSON and the format to PDF. Plain printing keeps the defaults.
                    if (string.Equals(RelationIDs.PRINT_PREVIEW, modifyingContext.RelationID,
                                      StringComparison.InvariantCultureIgnoreCase))
                    {
                        printInfo.ReportFormat = ReportFormatEnum.NTK;
                    }
                    else if (string.Equals(RelationIDs.SEND_TO_EARC, modifyingContext.RelationID,
                                      StringComparison.InvariantCultureIgnoreCase))
                    {
                        printReportContext.PrintMode = PrintMode.FOR_EARCHIVE_JSON;
                        printInfo.ReportFormat = ReportFormatEnum.PDF;
                    }
                    OnPrintReport(printReportContext, printOptions);
                    break;
                // LINK_PRINT_FORM is optional in the returned options. The table link is read from
                // modifyingContext.Current, which must be a SerializableDictionary<string, int>.
                // When it has no LINK_TABLE entry, tableLink stays null and OnShowTotal applies
                // the subtotals to all tables.
                case RelationIDs.SHOW_PRINT_TOTAL_OPTIONS:
                    SerializableDictionary<string> totalPrintOptions = selectedValues[0];
                    DataTable totalPrintOptionsTable = (DataTable)totalPrintOptions["DATA"];
                    int? formLink = null;
                    int? tableLink = null;
                    if (totalPrintOptions.ContainsKey("LINK_PRINT_FORM"))
                    {
                        formLink = Convert.ToInt32(totalPrintOptions["LINK_PRINT_FORM"]);
                    }
                    SerializableDictionary<string, int> totalPrintTableDictionary = (SerializableDictionary<string, int>)modifyingContext.Current;
                    if (totalPrintTableDictionary.ContainsKey(Names.LINK_TABLE))
                    {
                        tableLink = totalPrintTableDictionary[Names.LINK_TABLE];
                    }
                    OnShowTotal(totalPrintOptionsTable, formLink, tableLink);
                    break;
                // Adds each chosen user who is not yet listed in ReportUsers, matched by
                // LINK_USER. Users already in the table are skipped, so choosing the same user
                // twice adds one row. New rows start with both reminder flags off.
                // TaskUsersChanged is set only when at least one row is really added.
                case "SVOD_USER_LIST":
                    foreach (SerializableDictionary<string> current in selectedValues)
                    {
                        var linkUser = current["LINK_USER"];
                        if (SimpleModel.ReportUsers.Select(string.Format("[{0}] = {1}", "LINK_USER", linkUser)).Length == 0)
                        {
                            DataRow newRow = SimpleModel.ReportUsers.NewRow();
                            newRow["LINK_TASK"] = SimpleModel.ReportTask.TaskLink;
                            newRow["LINK_USER"] = current["LINK_USER"];
                            newRow["LOGIN"] = current["LOGIN"];
                            newRow["REMIND_ON_SAVED_FORM_STATUS_CHANGE"] = false;
                            newRow["REMIND_ON_TASK_EDIT"] = false;
                            newRow.EndEdit();
                            SimpleModel.ReportUsers.Rows.Add(newRow);
                            SimpleModel.ReportTask.TaskUsersChanged = true;
                        }
                    }
                    break;
            }
            View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        #endregion

        /// <summary>
        /// Runs after the form has been saved. It stores the shared task and form into every open
        /// table model, brings the frame forward on desktop and starts a pending data copy. Then it
        /// passes the save result to the base class and the table views, and refreshes the task
        /// list when the save succeeded.
        /// </summary>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // Both lookups filter on the current SavedFormLink, so they are done before
            // SimpleModel.ModifyOutcomeIdentifier runs. oldRow records whether the link was
            // negative before the save. A negative link marks a form that was never saved; other
            // handlers refuse some operations while the link is below zero.
            List<ReportTablePresenter> reportTablePresenters = GetReportTablePresenters();
            List<ReportTableModel> tableModels = GetTableModels();
            bool oldRow = SimpleModel.Identifier.SavedFormLink < 0;
            SimpleModel.ModifyOutcomeIdentifier();
            // Every table model of this form gets the same ReportTask and SavedForm objects as the
            // parent. Each model is then stored and has its own outcome identifier updated.
            foreach (ReportTableModel current in tableModels)
            {
                current.ReportTask = SimpleModel.ReportTask;
                current.SavedForm = SimpleModel.SavedForm;
                current.Store();
                current.ModifyOutcomeIdentifier();
            }
            // Bringing the window forward applies only to the desktop client, and only when the
            // view context is a FrameContext that actually has a frame.
            if (ViewContext != null && !SvodApplication.IsWebClient)
            {
                FrameContext frameContext = ViewContext as FrameContext;
                if (frameContext != null && frameContext.Frame != null)
                {
                    ViewContext.BringToForeground();
                }
            }
            // With null args the method only logs. base.OnSaved, the table notifications and the
            // list refresh are all skipped.
            if (args == null)
            {
                Loggers.Main.Warn("[ReportPresenter2].OnSaved: args == null");
            }
            else
            {
                if (args.CompleteState != CompleteState.OK)
                {
                    Loggers.Main.Warn(string.Format("[ReportPresenter2].OnSaved: CompleteState == {0}", args.CompleteState));
                }
                // A form created as a copy carries CopyLink. Once the save has given it a positive
                // SavedFormLink, the source report's data is copied into it. For example, CopyLink
                // 57 and new link 812 copy from 57 into 812. A null CopyLink fails the > 0 test,
                // so the ?? 0 fallback is never used.
                if (SimpleModel.Identifier.CopyLink > 0 && SimpleModel.Identifier.SavedFormLink > 0)
                {
                    CopyReportDataEventArgs copyReportDataArgs = new CopyReportDataEventArgs
                                                                     {
                                                                         SourceReportLink = SimpleModel.Identifier.CopyLink ?? 0,
                                                                         DestinationReportLink = SimpleModel.Identifier.SavedFormLink
                                                                     };
                    View_Copy(View, copyReportDataArgs);
                }
                // Without a SaveResult the method only logs. The base handler and the table views
                // are not told about the save.
                if (args.SaveResult == null)
                {
                    Loggers.Main.Warn("[ReportPresenter2].OnSaved: args.SaveResult == null");
                }
                else
                {
                    // The result is used only when it is an SvodSaveResult. Then its ErrorID is
                    // recorded on the model, and only ErrorID 0 counts as success. Any other
                    // result type leaves isSuccess false and SaveResultErrorID unchanged, and the
                    // table views below receive null.
                    SvodSaveResult result = args.SaveResult as SvodSaveResult;
                    bool isSuccess = false;
                    if (result != null)
                    {
                        SimpleModel.SaveResultErrorID = result.ErrorID;
                        isSuccess = (result.ErrorID == 0);
                    }
                    // The base handler runs before the table views hear about the result, so the
                    // parent's saved state is set first.
                    base.OnSaved(sender, args);
                    foreach (ReportTablePresenter current in reportTablePresenters)
                    {
                        IReportTableView view = current.View;
                        if (view != null)
                        {
                            view.OnOutcomeSaved(result);
                        }
                    }
                    // The task list is refreshed only after a successful save in the online
                    // desktop client. oldRow selects a full list reload for a form that was new
                    // before the save; an existing form gets only its own row updated.
                    if (isSuccess && !ApplicationState.IsOffline && !SvodApplication.IsWebClient)
                    {
                        UpdateReportList(oldRow);
                    }
                    if (args.CompleteState != CompleteState.OK)
                    {
                        Loggers.Main.Warn(string.Format("Ошибочный CompleteState в ReportPresenter.OnSaved: {0} ", args.CompleteState));
                    }
                }
            }
        }
        #region Overrides of BaseSvodSimplePresenter

        /// <summary>
        /// Removes the save-button handler tied to ReportUsers and clears the model's service
        /// models before the base close logic runs.
        /// </summary>
        public override void OnClosed()
        {
            RemoveSaveButtonHandler();

            SimpleModel.ClearServiceModels();

            base.OnClosed();
        }

        #endregion

        /// <summary>
        /// After the base open, the save-button handler is attached. When the model has a BpmsKey,
        /// a BpmsDocumentEditInfo for this presenter is stored under that key in
        /// OutcomeInfoStorage; SendRoute later reads outcome info back with the same key.
        /// </summary>
        public override void OnOpened(IViewState viewState)
        {
            base.OnOpened(viewState);
            AddSaveButtonHandler();
            if (SimpleModel.BpmsKey != null)
            {
                OutcomeInfoStorage.Store(SimpleModel.BpmsKey, new BpmsDocumentEditInfo(this));
            }
        }

        /// <summary>
        /// After a reload the save-button handler is attached again for the current ReportUsers.
        /// Child table presenters are reloaded only in the desktop client; in the web client they
        /// keep their data.
        /// </summary>
        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);
            AddSaveButtonHandler();
            foreach (ReportTablePresenter presenter in GetReportTablePresenters())
            {
                if (!SvodApplication.IsWebClient)
                {
                    presenter.BeginReload();
                }
            }
        }

        /// <summary>
        /// Both save-button helpers pass the current ReportUsers table. AddSaveButtonHandler is
        /// called on open, on reload and after task users are loaded. RemoveSaveButtonHandler is
        /// called only on close.
        /// </summary>
        private void AddSaveButtonHandler()
        {
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.ReportUsers);
        }

        private void RemoveSaveButtonHandler()
        {
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.ReportUsers);
        }


        #region Функции, для работы с таблицами

        /// <summary>
        /// Looks at ReportTableModel keys whose AdditionalKeyPart is a ViewContextIdentifier. It
        /// returns the first key whose model still exists and whose ReportTableIdentifier matches
        /// both this form's SavedFormLink and the given table link, or null when none matches.
        /// Every such key's OutcomeID is cast to ReportTableIdentifier.
        /// </summary>
        private ModelKey FindTableModelKey(int tableLink)
        {
            int savedFormLink = SimpleModel.Identifier.SavedFormLink;
            List<ModelKey> tableKeys = ModelSeeker.FindModelKeys<ReportTableModel>().Where(k => k.AdditionalKeyPart is ViewContextIdentifier).ToList();
            if (tableKeys.Any())
            {
                return
                    tableKeys.FirstOrDefault(
                        key =>
                        ModelSeeker.FindModel<ReportTableModel>(key) != null &&
                        ((ReportTableIdentifier) key.OutcomeID).SavedFormLink == savedFormLink &&
                        ((ReportTableIdentifier) key.OutcomeID).TableLink == tableLink);
            }
            return null;
        }

        /// <summary>
        /// Returns null when no open table model matches the link. Otherwise it returns whatever
        /// DomainProvider.GetOpenedPresenter gives for that key; callers check the result for null
        /// before using it.
        /// </summary>
        private ReportTablePresenter GetTablePresenter(int tableLink)
        {
            ModelKey modelKey = FindTableModelKey(tableLink);
            if (modelKey != null)
            {
                return DomainProvider.GetOpenedPresenter<ReportTablePresenter>(modelKey);
            }
            return null;
        }

        /// <summary>
        /// Collects every live table model of this form, whatever its table link, using the same
        /// key filter as FindTableModelKey. Returns an empty list when none exist.
        /// </summary>
        private List<ReportTableModel> GetTableModels()
        {
            int savedFormLink = SimpleModel.Identifier.SavedFormLink;
            List<ModelKey> tableKeys = ModelSeeker.FindModelKeys<ReportTableModel>().Where(k => k.AdditionalKeyPart is ViewContextIdentifier).ToList();
            List<ReportTableModel> result = new List<ReportTableModel>();
            if (tableKeys.Any())
            {
                foreach (ModelKey key in tableKeys)
                {
                    var tableModel = ModelSeeker.FindModel<ReportTableModel>(key);
                    if (tableModel != null && ((ReportTableIdentifier) key.OutcomeID).SavedFormLink == savedFormLink)
                        result.Add(tableModel);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the opened table presenters for this form's live table models. Null presenters
        /// and presenters without a view are dropped. The result is never null; when nothing
        /// matches it is a new empty list, so callers can loop over it directly.
        /// </summary>
        private List<ReportTablePresenter> GetReportTablePresenters()
        {
            int savedFormLink = SimpleModel.Identifier.SavedFormLink;
            List<ModelKey> tableKeys = ModelSeeker.FindModelKeys<ReportTableModel>().Where(k => k.AdditionalKeyPart is ViewContextIdentifier).ToList();
            if (tableKeys.Any())
            {
                List<ModelKey> tableModelKeys = tableKeys.Where(key => ModelSeeker.FindModel<ReportTableModel>(key) != null && ((ReportTableIdentifier) key.OutcomeID).SavedFormLink == savedFormLink).ToList();
                if (tableModelKeys.Any())
                {
                    var res = tableModelKeys.Select(DomainProvider.GetOpenedPresenter<ReportTablePresenter>).Where(p => p != null && p.View != null).ToList();
                    if (res.Any())
                        return res;
                }
            }
            return new List<ReportTablePresenter>();
        }

        #endregion

        /// <summary>
        /// Does nothing when no task list presenter is open. A full update reloads the list through
        /// the static AutoReload in FORM mode. Otherwise only this form's entry is refreshed from
        /// the server through the open task list presenter.
        /// </summary>
        private void UpdateReportList(bool fullUpdate)
        {
            ReportTaskListPresenter taskListPresenter = ReportNavigationPresenter.FindTaskListPresenter();
            if (taskListPresenter != null)
            {
                if (fullUpdate)
                {
                    ReportTaskListPresenter.AutoReload(ViewShowMode.FORM);
                }
                else
                {
                    taskListPresenter.UpdateListFromServer(new List<SavedFormOpenInfo> {SimpleModel.SavedFormInfo});
                }
            }
        }

        /// <summary>
        /// Opens a saved form by its link in a default frame in FORM show mode. The presenter is
        /// resolved for the given data source and starts opening with the given view state.
        /// </summary>
        public static void OpenReport(DataSource dataSource, int savedFormLink, IViewState viewState)
        {
            ReportIdentifier identifier = new ReportIdentifier { SavedFormLink = savedFormLink };
            FrameContext frameContext = new FrameContext(FrameType.DEFAULT) {FrameInfo = new FrameInfo {Text = "Форма"}, ViewShowMode = ViewShowMode.FORM};
            DomainProvider.ResolvePresenter<ReportPresenter>(dataSource, identifier, frameContext).BeginOpen(viewState);
        }

        /// <summary>
        /// Opens template selection for a form link. FORM_ATTRIBUTES, LINK_BUDGET and
        /// LINK_ORGANIZATION go into AdditionalParams only when they are given; for example, a null
        /// budgetLink adds no LINK_BUDGET entry. The dialog opens in single-select mode under the
        /// "ID_FORM_PERIODS" mode.
        /// </summary>
        public static void TryOpenReportTemplate(DataSource dataSource, int formLink, int? budgetLink, int? organizationLink, string attributeLabel)
        {
            BaseDictionaryIdentifier identifier = new BaseDictionaryIdentifier
            {
                ObjectLinks = new List<int> {formLink}, 
                AdditionalParams = new SerializableDictionary<string, object>(), 
                OutcomeSchemaID = "SELECT"
            };
            if (!string.IsNullOrEmpty(attributeLabel))
            {
                ((IDictionary<string, object>)identifier.AdditionalParams).Add("FORM_ATTRIBUTES", attributeLabel);
            }
            if (budgetLink != null)
            {
                ((IDictionary<string, object>)identifier.AdditionalParams).Add("LINK_BUDGET", budgetLink.Value);
            }
            if (organizationLink != null)
            {
                ((IDictionary<string, object>)identifier.AdditionalParams).Add("LINK_ORGANIZATION", organizationLink.Value);
            }
            DomainProvider.ResolvePresenter<ShowSavedFormTemplatesPresenter>(dataSource, "ID_FORM_PERIODS", identifier, new FrameContext(FrameType.ADVANCED)).BeginOpen(new BaseDictionaryViewState { FindContext = new SelectFindContext { MultiSelect = false } });
        }

        #region Override of BaseSvodSimplePresenter
        /// <summary>
        /// The model applies the signing result to its data first, and then the base class finishes
        /// the signing flow.
        /// </summary>
        public override void AfterSignObjects(IBackgroundHandler bgHandler, EdsSignContext signContext)
        {
            SimpleModel.SignData(signContext);
            base.AfterSignObjects(bgHandler, signContext);
        }
        #endregion

        #region проверка внутридокументных КС

        /// <summary>
        /// Checks the form's inner check sums (KS). In the web client the check is only prepared
        /// (DeferredCalculate) and ReportCalculationsPresenter is opened to run it, then the method
        /// returns. In the desktop client the calculations model is built in the background and its
        /// FullProtocol HTML is taken as the result.
        /// </summary>
        private void CheckInsideKS(SavedFormCheckKSContext context)
        {
            string html = null;
            ReportCalculationsIdentifier identifier = new ReportCalculationsIdentifier
            {
                DeferredCalculate = SvodApplication.IsWebClient,
                ActionType = ActionType.CHECK_DOCUMENT_INSIDE_KS,
                CheckKSContext = context
            };
            if (SvodApplication.IsWebClient)
            {
                DomainResolvingMixin.ResolveSimplePresenter<ReportCalculationsPresenter>(this, "CHECK_SUMS_DOCUMENT_INSIDE", identifier).BeginOpen();
                return;
            }
            BeginBackgroundCommand("Проверка внутридокументных КС", BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
            {
                ReportCalculationsModel reportCalculationsModel = SimpleModelProvider.ResolveModel<ReportCalculationsModel>(DataSource, "CHECK_SUMS_DOCUMENT_INSIDE", identifier);
                reportCalculationsModel.Build(bgHandler);
                html = reportCalculationsModel.FullProtocol;
                return true;
            }).
                OnCompleted((s2, e2) =>
                {
                    // The view gets the protocol only on CompleteState.OK. It gets the table
                    // variant when the first form in the context lists table links, otherwise the
                    // form variant. UpdateReportList(false) runs for every completion state, so
                    // the form's row in the task list is refreshed even when the check did not
                    // finish OK.
                    if (e2 == CompleteState.OK)
                    {
                        if (context.SavedForms[0].TableLinks != null && context.SavedForms[0].TableLinks.Count > 0)
                        {
                            View.AfterCheckTableInsideKS(html);
                        }
                        else
                        {
                            View.AfterCheckInsideKS(html);
                        }
                    }
                    UpdateReportList(false);
                }).
                OnFailed((s2, e2) => Tasks.SaveAndShowSvodError(e2.Message, e2)));
        }

        /// <summary>
        /// The background step only pauses for 1000 ms. When it completes, the inter-document check
        /// is handed to SavedFormCheckKSPresenter.CheckOutsideKS with this presenter and the chosen
        /// context. A failure during the pause shows a fixed error message.
        /// </summary>
        private void OnCheckMDKS(SavedFormCheckKSContext context)
        {
            BeginBackgroundCommand("Проверка МДКС...", BghInViewContextBuilder.FromAction(() => ThreadSleep(1000)).
                OnCompleted((s2, e2) =>
                            SavedFormCheckKSPresenter.CheckOutsideKS(this, context)).
                OnFailed((s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при подготовке к проверке МДКС", e3)));
        }

        #endregion

        #region Заполнение показателей и автозаполнение составной формы

        /// <summary>
        /// Whole-form calculation: no table link is given, and the view's method override, which
        /// may be null, is passed on.
        /// </summary>
        private void OnCalculateResults(IReportView sender, CalculateResultsEventArgs args)
        {
            CalculateResult(null, args.SavedFormCalculateResultsMethodOverride);
        }

        /// <summary>
        /// Single-table calculation: only the table link is given, and no method override is ever
        /// used.
        /// </summary>
        private void OnCalculateTableResult(IReportView sender, CalculateTableResultsEventArgs args)
        {
            CalculateResult(args.TableLink, null);
        }

        /// <summary>
        /// Each open table view is told before the calculation starts. An empty tableLinks list
        /// means the whole form; a single link limits the calculation to that table. With an
        /// override, SSZ_FORMULA and PLAIN_WINDOWS run on the server and PLAIN_MONO runs on the
        /// client. Any other override value runs nothing and leaves calculationResult null. Without
        /// an override, CalculateSavedFormsResults runs with no ticket.
        /// </summary>
        private void CalculateResult(int? tableLink, byte? calcMethodOverride)
        {
            foreach (ReportTablePresenter presenter in GetReportTablePresenters())
            {
                if (presenter.View != null)
                {
                    presenter.View.BeforeCalculateResults();
                }
            }
            List<int> tableLinks = new List<int>();
            if (tableLink != null)
            {
                tableLinks.Add(tableLink.Value);
            }
            ReportClientCalculationsAdapter.SavedFormCalculationResult calculationResult = null;
            SavedFormCheckKSInfo savedForm = new SavedFormCheckKSInfo(SimpleModel.SavedFormInfo) { TableLinks = tableLinks };
            BeginBackgroundCommand("Расчет итогов...",
                                    BghInViewContextBuilder.FromBackgroundCommand(sender =>
                                    {
                                        if (calcMethodOverride != null)
                                        {
                                            switch ((SavedFormCalculateResultsMethod)calcMethodOverride.Value)
                                            {
                                                case SavedFormCalculateResultsMethod.SSZ_FORMULA:
                                                case SavedFormCalculateResultsMethod.PLAIN_WINDOWS:
                                                    calculationResult = ReportCalculationsModel.CalculateSavedFormsResultsByServer(
                                                    bgHandler: sender,
                                                    identifier:
                                                        new SavedFormCalculationContext
                                                        {
                                                            SavedForms = new List<SavedFormCheckKSInfo> { savedForm }
                                                        });
                                                    break;
                                                case SavedFormCalculateResultsMethod.PLAIN_MONO:
                                                    calculationResult = ReportCalculationsModel.CalculateSavedFormsResultsByClient(
                                                    bgHandler: sender,
                                                    identifier:
                                                        new SavedFormCalculationContext
                                                            {
                                                                SavedForms = new List<SavedFormCheckKSInfo> { savedForm }
                                                            });
                                                    break;
                                            }
                                            return true;
                                        }
                                        calculationResult = ReportCalculationsModel.CalculateSavedFormsResults(
                                            bgHandler: sender, 
                                            identifier: new SavedFormCalculationContext 
                                            {
                                                SavedForms = new List<SavedFormCheckKSInfo> { savedForm }
                                            }, 
                                            ticketID: null);
                                        return true;
                                    }).
                                      OnProgress(OnProgress).
                                      OnCompleted((sender, e2) =>
                                                  {
                                                      // The completion notice matches the requested scope,
                                                      // table or whole form. The failure path below sends
                                                      // the same notice before showing the error. The
                                                      // result protocol is shown only when a result
                                                      // exists, its ErrorID is negative and it has a full
                                                      // protocol.
                                                      if (tableLink != null)
                                                      {
                                                          View.AfterCalculateTableResults();
                                                      }
                                                      else
                                                      {
                                                          View.AfterCalculateResults();
                                                      }
                                                      if (calculationResult != null && calculationResult.ErrorID < 0 && calculationResult.FullSaveResultProtocol != null)
                                                      {
                                                          View.ShowHtmlProtocol(calculationResult.FullSaveResultProtocol.Protocol.ToString(), "Протокол расчета итогов", true);
                                                      }
                                                  }).
                                                  OnFailed((sender, e2) =>
                                                  {
                                                      if (tableLink != null)
                                                      {
                                                          View.AfterCalculateTableResults();
                                                      }
                                                      else
                                                      {
                                                          View.AfterCalculateResults();
                                                      }
                                                      Tasks.SaveAndShowSvodError(e2.Message, e2);
                                                  })
                );
        }

        /// <summary>
        /// Same pattern as OnCheckMDKS: a 1000 ms background pause, after which
        /// ReportCalculationsPresenter.AutoFill gets this presenter and the context from the
        /// autofill dialog.
        /// </summary>
        private void OnAutoFill(SavedFormAutoFillContext context)
        {
            BeginBackgroundCommand("Автозаполнение...", BghInViewContextBuilder.FromAction(() => ThreadSleep(1000)).
                                   OnCompleted((s2, e2) => ReportCalculationsPresenter.AutoFill(this, context)).
                                   OnFailed((s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при автозаполнении", e3)));
        }
        #endregion

        #region Сводирование отчета
        /// <summary>
        /// Starts a standard consolidation (svod) for this form. The year, period type and period
        /// number come from ReportTask, and existing data is overwritten. OnLastSvod differs only
        /// in SvodType LAST_REPORT.
        /// </summary>
        private void OnSvod(IReportView sender, SimplySvodEventArgs args)
        {
            SavedFormSvodPresenter.Svod(this,
                new SvodCalculationContext
                {
                    SvodType = ReportSvodType.STANDART,
                    Year = SimpleModel.ReportTask.Year,
                    PeriodType = (int)SimpleModel.ReportTask.PeriodType,
                    PeriodNumber = SimpleModel.ReportTask.PeriodNumber,
                    SavedFormLink = SimpleModel.SavedForm.LinkSavedForm,
                    Overwrite = true,
                    DataSource = DataSource,
                });
        }

        private void OnLastSvod(IReportView sender, EventArgs args)
        {
            SavedFormSvodPresenter.Svod(this,
                new SvodCalculationContext
                {
                    SvodType = ReportSvodType.LAST_REPORT,
                    Year = SimpleModel.ReportTask.Year,
                    PeriodType = (int)SimpleModel.ReportTask.PeriodType,
                    PeriodNumber = SimpleModel.ReportTask.PeriodNumber,
                    SavedFormLink = SimpleModel.SavedForm.LinkSavedForm,
                    Overwrite = true,
                    DataSource = DataSource,
                });
        }

        /// <summary>
        /// Runs the model's calculation for this form in the background and handles its ErrorID on
        /// completion. Code 1 shows an information box and passes the result to the view. Code -1
        /// shows the returned protocol. Codes -5 and -6 show their own error messages. Code 0 shows
        /// nothing. Any other code shows a generic error that includes the number.
        /// </summary>
        private void OnReportSvodCalc(IReportView sender, SimplySvodEventArgs args)
        {
            SvodSaveResult saveResult = null;
            BeginBackgroundCommand("Запуск расчета...",
                BghInViewContextBuilder.FromBackgroundCommand(bghandler2 =>
                    {
                        saveResult = SimpleModel.StartCalculation(bghandler2, SimpleModel.SavedForm.LinkSavedForm);
                        return true;
                    }).
                    OnProgress(OnProgress).
                    OnCompleted((s2, e2) =>
                                    {
                                        // When the background step left no result, nothing is
                                        // shown. The OnCompleted lambda uses the view that raised
                                        // the event, not the View property.
                                        if (saveResult == null) return;
                                        switch (saveResult.ErrorID)
                                        {
                                            case 1:
                                                ChooseBox.Show("Отчетная форма импортирована", "Импорт отчетной формы",
                                                               ChooseBoxButtons.OK, ChooseIcons.Information);
                                                sender.OnCalculateCompleted(saveResult);
                                                break;
                                            case -1:
                                                sender.ShowHtmlProtocol(saveResult.Protocol);
                                                break;
                                            case -5:
                                                ChooseBox.Show("Ошибка при импорте: не настроен адрес сервера.", "Импорт отчетной формы",
                                                               ChooseBoxButtons.OK, ChooseIcons.Error);
                                                break;
                                            case -6:
                                                ChooseBox.Show("Ошибка при импорте: нет настроек расчета.", "Импорт отчетной формы",
                                                               ChooseBoxButtons.OK, ChooseIcons.Error);
                                                break;
                                            case 0:
                                                break;
                                            default:
                                                ChooseBox.Show(string.Format("Ошибка при импорте {0}", saveResult.ErrorID), "Импорт отчетной формы",
                                                               ChooseBoxButtons.OK, ChooseIcons.Error);
                                                break;
                                        }
                                    }).
                                      OnFailed((sender3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3))
                );
        }
        #endregion

        #region Примечание
        /// <summary>
        /// Saves the note text in the background. The view is told only on success; failures go to
        /// the common error display.
        /// </summary>
        private void View_SaveNote(IReportView sender, SaveNoteEventArgs args)
        {
            BeginBackgroundCommand("Сохранение примечания", BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
            {
                SimpleModel.SaveNote(bgHandler, args.Note);
                return true;
            }).
                OnCompleted((s3, e3) => View.OnNoteSaved()).
                OnFailed((s2, e2) => Tasks.SaveAndShowSvodError(e2.Message, e2)));
        }
        #endregion

        #region реализация View

        /// <summary>
        /// A missing table link in the event arguments becomes 0 before the table is opened.
        /// </summary>
        private void View_OpenReportTable(IReportView sender, OpenReportTableEventArgs args)
        {
            OpenReportTable(args.HostContainer, args.TableLink ?? 0, args.TableCell, args.NewActiveGroup);
        }

        /// <summary>
        /// The table view state copies the form's current read-only flag and the budget and
        /// organization names from ReportTask, plus an optional cell to focus and an optional
        /// active group. The table presenter is resolved as a child of this presenter inside the
        /// host container the view supplied.
        /// </summary>
        private void OpenReportTable(IHostContainer container, int tableLink, ReportTableCell tableCell, ReportTableGroup group)
        {
            ReportTableViewState viewState = new ReportTableViewState
            {
                ReadOnly = SimpleModel.IsReadOnly,
                BudgetName = SimpleModel.ReportTask.BudgetName,
                OrganizationName = SimpleModel.ReportTask.OrganizationName,
                ReportTableCell = tableCell,
                NewActiveGroup = group
            };
            ReportTableIdentifier identifier = new ReportTableIdentifier
            {
                SavedFormLink = SimpleModel.SavedForm.LinkSavedForm,
                TableLink = tableLink
            };
            DomainResolvingMixin.ResolveSimplePresenter<ReportTablePresenter>(this, identifier, new HostContainerContext(container)).BeginOpen(viewState);
        }

        /// <summary>
        /// Reloads the responsible users in the background. On completion it calls
        /// AfterLoadReportUsers(true) on the view that raised the event.
        /// </summary>
        private void View_LoadReportUsers(IReportView sender, EventArgs args)
        {
            BeginBackgroundCommand("Обновление списка пользователей",
                                   BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
                                   {
                                       SimpleModel.LoadReportUsers(bgHandler);
                                       return true;
                                   }).OnCompleted((s2, e2) => sender.AfterLoadReportUsers(true))
                                   .OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3))
                );
        }

        /// <summary>
        /// Copies report data into this form. When View.CloseOnSave is set, the copy runs in a
        /// SEPARATED handler built with BghBuilder and keyed by the model key, not in the view
        /// context. It runs only if the handler reports IsReady, and only failures are reported
        /// back. Otherwise the copy runs in the view context. Its result is handed to ReportCopied
        /// when ErrorID is 0, or its non-empty protocol is shown otherwise.
        /// </summary>
        private void View_Copy(IReportView sender, CopyReportDataEventArgs args)
        {
            if (View.CloseOnSave)
            {
                IBackgroundHandler handler =
                    BghBuilder.FromBackgroundCommand(bgHandler =>
                    {
                        SimpleModel.CopyReport(bgHandler);
                        return true;
                    }).
                    OnFailed((sender3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)).
                    BGHandlerType(BGHandlerTypes.SEPARATED).
                    Build(new BackgroundHandlerContext(), new BackgroundHandlerKey(SimpleModel.Key.ToKeyComponents()));
                if (handler.IsReady)
                {
                    handler.ExecuteOperation("Копирование отчета...");
                }
            }
            else
            {
                ReportCopyResult copyResult = null;
                BeginBackgroundCommand("Копирование отчета...",
                                       BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
                                                                                     {
                                                                                         copyResult =
                                                                                             SimpleModel.CopyReport(bgHandler);
                                                                                         return true;
                                                                                     }).
                                           OnCompleted((s2, e2) =>
                                           {
                                               if (copyResult != null)
                                               {
                                                   if (copyResult.SaveResult.ErrorID == 0)
                                                   {
                                                       sender.ReportCopied(copyResult);
                                                   }
                                                   else
                                                   {
                                                       if (!string.IsNullOrEmpty(copyResult.SaveResult.Protocol))
                                                       {
                                                           View.ShowHtmlProtocol(copyResult.SaveResult.Protocol);
                                                       }
                                                   }
                                               }
                                           }).
                                           OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)).
                                           OnProgress(OnProgress));
            }
        }

        /// <summary>
        /// Applies the model's current read-only flag to every open table view, whatever caused the
        /// change. Presenters without a view are skipped.
        /// </summary>
        private void View_ReadOnlyChanged(IReportView sender, EventArgs args)
        {
            foreach (ReportTablePresenter presenter in GetReportTablePresenters())
            {
                if (presenter.View == null)
                {
                    continue;
                }
                if (SimpleModel.IsReadOnly)
                {
                    presenter.View.EnterReadOnlyMode();
                }
                else
                {
                    presenter.View.ExitReadOnlyMode();
                }
            }
        }

        /// <summary>
        /// Writes the report to an Excel file path from ModelUtils. The stream is closed in a
        /// finally block inside the background step, so the file is released whether or not
        /// TryPrintReport throws. The view gets the file name only on success.
        /// </summary>
        private void View_LoadAllTables(IReportView sender, EventArgs args)
        {
            string fileName = DomainModels.ModelUtils.GetExcelFilePath();
            StreamWriter stream = new StreamWriter(fileName);
            BeginBackgroundCommand("Вывод отчета в excel...",
                BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
                                                              {
                                                                  try
                                                                  {
                                                                      SimpleModel.TryPrintReport(bgHandler, stream.BaseStream);
                                                                  }
                                                                  finally
                                                                  {
                                                                      stream.Close();
                                                                  }
                                                                  return true;
                                                              }).
                                          OnCompleted((s2, e2) => View.AfterLoadAllTables(fileName)).
                                          OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)).
                                          OnProgress(OnProgress));
        }

        private void View_ReportAnalyze(IReportView sender, EventArgs args)
        {
            SavedFormTasks.KSO(new List<SavedFormOpenInfo> {SimpleModel.SavedFormInfo});
        }

        /// <summary>
        /// Forwards the analysis to the table's own presenter. Nothing happens when the table is
        /// not open.
        /// </summary>
        private void View_ReportTableAnalyze(IReportView sender, AnalyseReportTableEventArgs args)
        {
            int tableLink = args.TableLink;
            ReportTablePresenter presenter = GetTablePresenter(tableLink);
            if (presenter != null)
            {
                presenter.ViewReportAnalyze(presenter.View, EventArgs.Empty);
            }
        }

        /// <summary>
        /// sb starts with placeholder text, so a category that no case handles shows that text.
        /// Before building the text, option values from ReportModel.OPTION_CODES are loaded again
        /// and applied to the report settings. The STATISTICS case passes the table link from the
        /// event. A null builder returned by the model is not shown.
        /// </summary>
        private void View_LoadReportInfo(IReportView sender, LoadReportInfoEventArgs args)
        {
            StringBuilder sb = new StringBuilder("Нет данных");
            BeginBackgroundCommand("Загрузка информации об отчете...",
                                   BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
                                                                                 {
                                                                                     DataTable options = LoadDataModel2.GetCalculatedOptionsValues(bgHandler, ReportModel.OPTION_CODES,
                                                                                                                                                  new LoadDataContext2(DataSource, false));
                                                                                     SimpleModel.Settings.SetReportAccessOptions(options);
                                                                                     switch (args.Category)
                                                                                     {
                                                                                         case ReportInfoCategory.GENERAL:
                                                                                             sb = SimpleModel.GetReportSummaryInfo(bgHandler);
                                                                                             break;
                                                                                         case ReportInfoCategory.SYSTEM:
                                                                                             sb = SimpleModel.GetReportSystemInfo();
                                                                                             break;
                                                                                         case ReportInfoCategory.STATISTICS:
                                                                                             sb = SimpleModel.GetReportStatisticsInfo(args.TableLink);
                                                                                             break;
                                                                                     }
                                                                                     return true;
                                                                                 }).
                                       OnCompleted((s3, e3) =>
                                           {
                                               if (sb != null)
                                               {
                                                   View.ShowHtmlProtocol(sb.ToString());
                                               }
                                           }).
                                       OnFailed((sender2, e2) => Tasks.SaveAndShowSvodError(e2.Message, e2)));
        }

        /// <summary>
        /// Runs only when the task has attributes. The view state is read inside the background
        /// step, and nothing is tuned when it is null. No completion or failure handlers are
        /// attached to this command.
        /// </summary>
        private void View_TuneNewReport(IReportView sender, EventArgs args)
        {
            if (SimpleModel.ReportAttributesManager.TaskAttributes.Any())
            {
                BeginBackgroundCommand("Настройка нового отчета...", BghInViewContextBuilder.FromBackgroundCommand(bgH =>
                {
                    if (View.ReportViewState != null)
                    {
                        SimpleModel.TuneNewReport(bgH, View.ReportViewState.Attributes);
                    }
                    return true;
                }));
            }
        }

        private void View_SetUserOptions(IReportView sender, SetUserOptionsEventArgs args)
        {
            SvodOptionsPresenter.SetUserOptions(this, View, args);
        }

        /// <summary>
        /// Each open table view gets BeforeValidate, and AfterValidate both on completion and on
        /// failure. savedFormValidateResult starts as SUCCESS, so the completion handler always has
        /// a non-null result.
        /// </summary>
        private void View_ValidateSavedForm(IReportView sender, ReportValidateEventArgs args)
        {
            List<ReportTablePresenter> tablePresenters = GetReportTablePresenters();
            tablePresenters.ForEach(t =>
            {
                if (t.View != null)
                {
                    t.View.BeforeValidate();
                }
            });
            SavedFormValidateResult savedFormValidateResult = new SavedFormValidateResult(ValidateResult.SUCCESS, SavedFormValidateErrorCode.SUCCESS, string.Empty);
            BeginBackgroundCommand("Проверка отчета...",
                                   BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
                                                                                 {
                                                                                     savedFormValidateResult = SimpleModel.ValidateSavedForm(bgHandler, args.Settings);
                                                                                     return true;
                                                                                 }).
                                                               OnCompleted((s2, e2) =>
                                                               {
                                                                   tablePresenters.ForEach(t =>
                                                                   {
                                                                       if (t.View != null)
                                                                       {
                                                                           t.View.AfterValidate();
                                                                       }
                                                                   });
                                                                   // For a valid form: TimeStamp is cleared when the
                                                                   // task has changes, the IsNew flag is cleared, and
                                                                   // then HasChanges is checked again. That second
                                                                   // check runs after IsNew is cleared, and if it still
                                                                   // finds changes the task gets a fresh fake link. An
                                                                   // invalid form brings its window forward. The view
                                                                   // always gets the result and the settings.
                                                                   if (savedFormValidateResult.IsValid)
                                                                   {
                                                                       if (SimpleModel.ReportTask.HasChanges(SimpleModel.SavedForm))
                                                                       {
                                                                           SimpleModel.ReportTask.TimeStamp = null;
                                                                       }
                                                                       if (SimpleModel.SavedForm != null && SimpleModel.SavedForm.IsNew)
                                                                       {
                                                                           SimpleModel.SavedForm.IsNew = false;
                                                                       }
                                                                       if (SimpleModel.ReportTask.HasChanges(SimpleModel.SavedForm))
                                                                       {
                                                                           SimpleModel.ChangeTaskLink(SvodConstants.GetFakeLink());
                                                                       }
                                                                   }
                                                                   else if (ViewContext != null)
                                                                   {
                                                                       ViewContext.BringToForeground();
                                                                   }
                                                                   View.AfterValidateSavedForm(savedFormValidateResult, args.Settings);
                                                               }).
                                                               OnFailed((s3, e3) =>
                                                               {
                                                                   tablePresenters.ForEach(t =>
                                                                   {
                                                                       if (t.View != null)
                                                                       {
                                                                           t.View.AfterValidate();
                                                                       }
                                                                   });
                                                                   Tasks.SaveAndShowSvodError(e3.Message, e3);
                                                                   // The override passed to this background command
                                                                   // sets SuppressBringToForegroundMode to
                                                                   // SUPPRESS_RESTORE_WINDOW. On failure the handler
                                                                   // itself brings the view context forward after
                                                                   // showing the error.
                                                                   if (ViewContext != null)
                                                                       ViewContext.BringToForeground();
                                                               }), 
                                                               new ViewContext.OverrideProperties { SuppressBringToForegroundMode = SuppressBringToForegroundMode.SUPPRESS_RESTORE_WINDOW });
        }

        private void View_LoadRouteSignList(IReportView sender, EventArgs args)
        {
            SavedFormTasks.OpenRouteList(this, View, new List<SavedFormOpenInfo> { SimpleModel.SavedFormInfo });
        }

        private void View_ShowEAISProtocol(IReportView sender, EventArgs args)
        {
        }

        #endregion

        #region Печать промежуточных итогов 

        /// <summary>
        /// HasChanges is read before the model builds the subtotals. If the form had no unsaved
        /// changes then, the edit state is set back to unchanged afterwards, so showing subtotals
        /// does not leave a clean form marked as edited. Table views are then told: all of them
        /// when tableLink is null, otherwise only the one whose identifier has that table link.
        /// </summary>
        private void OnShowTotal(DataTable options, int? printFormLink, int? tableLink)
        {
            bool hasChanges = View.HasChanges;
            BeginBackgroundCommand("Подготовка промежуточных итогов...",
                                   BghInViewContextBuilder.FromBackgroundCommand(bghandler =>
                                   {
                                       SimpleModel.ShowTotal(bghandler, options, printFormLink, tableLink);
                                       return true;
                                   }).OnCompleted((s2, e2) =>
                                   {
                                       if (!hasChanges)
                                       {
                                           View.SetEditState(false);
                                       }
                                       foreach (ReportTablePresenter presenter in GetReportTablePresenters())
                                       {
                                           if(tableLink == null || presenter.SimpleModel.OutcomeIdentifier.TableLink == tableLink)
                                           {
                                               IReportTableView reportTableView = presenter.View;
                                               if (reportTableView != null)
                                               {
                                                   reportTableView.AfterShowFakeTotalRows();
                                               }
                                           }
                                       } 
                                   }).
                                          OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        #endregion

        /// <summary>
        /// Users already loaded are passed to the view at once. A form with a negative link (not
        /// yet saved) then shows a notice and stops. Otherwise the task users are reloaded in the
        /// background, and the save-button handler is attached for the reloaded table. The view is
        /// updated again on completion.
        /// </summary>
        private void View_LoadTaskUsers(IReportView sender, EventArgs args)
        {
            if (SimpleModel.ReportUsers != null)
            {
                View.AfterLoadTaskUsers(SimpleModel.ReportUsers);
            }
            if (SimpleModel.Identifier.SavedFormLink < 0)
            {
                ChooseBox.Show("Перед выполнением операции необходимо сохранить отчет", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                return;
            }
            BeginBackgroundCommand("Загрузка ответственных лиц задачи...",
                                   BghInViewContextBuilder.FromBackgroundCommand(bghandler =>
                                                                                     {
                                                                                         SimpleModel.LoadTaskUsers(bghandler);
                                                                                         if (SimpleModel.ReportUsers != null)
                                                                                         {
                                                                                             BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.ReportUsers);
                                                                                         }
                                                                                         return true;
                                                                                     }).
                                       OnCompleted((s2, e2) => View.AfterLoadTaskUsers(SimpleModel.ReportUsers)).
                                       OnFailed((s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3))
                );
        }

        /// <summary>
        /// The file list is loaded only once: when SavedFormFiles already exists, the view is told
        /// and nothing is fetched. A form with a negative link gets a notice instead of a server
        /// request.
        /// </summary>
        private void View_LoadSavedFormFiles(IReportView sender, EventArgs args)
        {
            if (SimpleModel.SavedFormFiles != null)
            {
                sender.AfterLoadSavedFormFiles();
                return;
            }
            if (SimpleModel.Identifier.SavedFormLink < 0)
            {
                ChooseBox.Show("Перед выполнением операции необходимо сохранить отчет", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                return;
            }
            BeginBackgroundCommand("Получение списка файлов отчета...",
                                   BghInViewContextBuilder.FromBackgroundCommand(handler =>
                                                                                     {
                                                                                         SimpleModel.LoadSavedFormFiles(
                                                                                             handler);
                                                                                         return true;
                                                                                     }).
                                       OnCompleted(
                                           (s2, e2) => View.AfterLoadSavedFormFiles()).
                                       OnFailed(
                                           (s3, e3) => Tasks.SaveAndShowSvodError(e3.Message, e3)));
        }

        /// <summary>
        /// Works only after the file list has been loaded. Each requested file is found in
        /// SavedFormFiles by LINK_FILE, and the first matching row is turned into load arguments
        /// with the requested output stream and save path. All arguments are passed to
        /// BaseSvodPresenterUtils.LoadFile together.
        /// </summary>
        private void View_LoadFile(IReportView sender, LoadFileEventArgs args)
        {
            if (SimpleModel.SavedFormFiles != null)
            {
                List<SvodLoadFileArguments> loadFileArguments = new List<SvodLoadFileArguments>();
                foreach (LoadFileDescription file in args.Files)
                {
                    DataRow row = SimpleModel.SavedFormFiles.Select(string.Format("[{0}] = {1}", Names.LINK_FILE, file.FileLink))[0];
                    loadFileArguments.Add(SimpleModel.GetFileLoadArguments(SimpleModel.Identifier.SavedFormLink, row, file.OutputStream, file.PathToSave));
                }
                BaseSvodPresenterUtils.LoadFile(this, sender, loadFileArguments);
            }
        }

        /// <summary>
        /// Does nothing when no paths are given. Files are attached in the background. On
        /// completion the file list view is refreshed, and the save result decides what follows: a
        /// nonzero ErrorID is shown through OnOutcomeSaved, and ErrorID 0 may start signing.
        /// </summary>
        private void View_SaveFile(IReportView sender, SaveFileEventArgs args)
        {
            if (args.FilePathes == null || args.FilePathes.Count == 0)
            {
                return;
            }
            DomainModels.Tasks.SavedFormTasks.SavedFormAttachFilesResult attachResult = null;
            BeginBackgroundCommand(string.Format("Сохранение файлов...", args.FilePathes.Count),
                                   BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
                                                                                 {
                                                                                     attachResult = SimpleModel.AttachFiles(bgHandler, args.FilePathes);
                                                                                     return true;
                                                                                 }).
                                                               OnProgress(OnProgress).
                                                               OnCompleted((s3, e3) =>
                                                               {
                                                                   View.AfterLoadSavedFormFiles();
                                                                   if (attachResult.SaveResult != null)
                                                                   {
                                                                       if (attachResult.SaveResult.ErrorID == 0)
                                                                       {
                                                                           // Signing starts only when settings require signed
                                                                           // files and the output table exists. Rows with both
                                                                           // LINK_FAKE and LINK_REAL give fake-to-real pairs.
                                                                           // The real links become the signing keys and are
                                                                           // recorded in args.SuccesfullySavedFileLinks. Each
                                                                           // local path is looked up by fake link; for example,
                                                                           // pair (-3, 120) stores FilePathes[-3] under 120.
                                                                           if (SimpleModel.Settings.SignReportFiles 
                                                                                   && attachResult.SaveResult.ReportOutputTable != null)
                                                                           {
                                                                               List<KeyValuePair<int, int>> pairedRows =
                                                                                   attachResult.SaveResult.ReportOutputTable.Select(string.Format("[LINK_FAKE] IS NOT NULL AND [LINK_REAL] IS NOT NULL")).
                                                                                   Select(dr => new KeyValuePair<int, int>(Convert.ToInt32(dr["LINK_FAKE"]), Convert.ToInt32(dr["LINK_REAL"]))).ToList();
                                                                               args.SuccesfullySavedFileLinks = new List<int>();
                                                                               foreach (KeyValuePair<int, int> current in pairedRows)
                                                                               {
                                                                                   args.SuccesfullySavedFileLinks.Add(current.Value);
                                                                               }
                                                                               TrySignObjects(new EdsFileSignContext
                                                                               {
                                                                                   SavedFormLink = SimpleModel.Identifier.SavedFormLink,
                                                                                   FilesDescriptions = new SerializableDictionary<int, SerializableDictionary<string, object>>(pairedRows.ToDictionary(
                                                                                                                                                                                 kvp => kvp.Value,
                                                       kvp => SimpleModel.GetSavedFormFileInfo(kvp.Value).ToDictionary())),
                                                                                   ObjectLinks = pairedRows.Select(kvp => kvp.Value).ToList(),
                                                                                   FilePathes = new SerializableDictionary<int, string>(
                                                                                                                                 pairedRows.ToDictionary(
                                                                                                                                     kvp => kvp.Value,
                                                                                                                                     kvp => attachResult.FilePathes[kvp.Key]))
                                                                               });
                                                                           }
                                                                       }
                                                                       else
                                                                       {
                                                                           View.OnOutcomeSaved(attachResult.SaveResult);
                                                                       }
                                                                   }
                                                               }).
                                                               OnFailed((s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при прикреплении файлов к отчету (возможно файл открыт в другой программе или был удален)", e3))
                );
        }

        /// <summary>
        /// GetChanges returns null when the file list has no pending changes, and then nothing is
        /// saved. Only deleted rows are sent: each becomes a tabCellFile row with its LINK_FILE,
        /// TYPE 0, this form's link and DEL 1. On ErrorID 0 the list accepts its changes; otherwise
        /// RejectChanges restores the deleted rows.
        /// </summary>
        private void View_SaveFileListChanges(IReportView sender, EventArgs args)
        {
            DataTable changes = SimpleModel.SavedFormFiles.GetChanges();
            if (changes == null)
            {
                return;
            }
            SvodSaveResult saveResult = null;
            BeginBackgroundCommand("Сохранение файлов...",
                                   BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
                                   {
                                       DataSet data = SimpleModel.SavedFormEntity.CreateSaveDataSet();
                                       DataTable tabCellFile = data.Tables["tabCellFile"];
                                       foreach (DataRow row in changes.Rows)
                                       {
                                           if (row.RowState == DataRowState.Deleted)
                                           {
                                               DataRow newRow = tabCellFile.NewRow();
                                               // A deleted DataRow's current values cannot be read
                                               // and throw DeletedRowInaccessibleException, so the
                                               // link is taken from the Original version.
                                               newRow["LINK_FILE"] = row["LINK_FILE", DataRowVersion.Original];
                                               newRow["TYPE"] = (byte)0;
                                               newRow["LINK_SAVED_FORM"] = SimpleModel.Identifier.SavedFormLink;
                                               newRow["DEL"] = 1;
                                               tabCellFile.Rows.Add(newRow);
                                           }
                                       }
                                       saveResult = SaveDataModel.SaveEntity(bgHandler, DataSource, data, SimpleModel.SavedFormEntity);
                                       if (saveResult.ErrorID == 0)
                                       {
                                           SimpleModel.SavedFormFiles.AcceptChanges();
                                       }
                                       else
                                       {
                                           SimpleModel.SavedFormFiles.RejectChanges();
                                       }
                                       return true;
                                   }).
                                       OnCompleted((s2, e2) =>
                                       {
                                           if (saveResult != null && saveResult.ErrorID != 0)
                                           {
                                               View.ShowLogicErrors(saveResult);
                                           }
                                           View.AfterLoadSavedFormFiles();
                                       }).
                                                               OnFailed((s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при сохранении списка файлов", e3))
                );
        }

        /// <summary>
        /// Runs a command from the view's group operation menu by its operation code. Codes without
        /// a case are ignored. Several cases open a selection dialog through OnValuesSelecting, and
        /// the choice then comes back through GetSelectablePresenterKey and OnValuesSelected.
        /// </summary>
        private void View_GroupOperation(IReportView sender, ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case RelationIDs.ROW_ANALYSIS:
                case RelationIDs.CELL_ANALYSIS:
                case RelationIDs.CELL_CALC_ANALYSE:
                case RelationIDs.ABOUT_TABLE:
                case RelationIDs.ABOUT_CELL:
                case RelationIDs.ABOUT_TIME:
                case RelationIDs.PRINT_TABLE:
                case RelationIDs.DETALIZE_IN_SMETA:
                    // ObjectLinks[0] is the table link. The command goes to that table's view only
                    // when the presenter, its model, the model's Outcome and the view all exist;
                    // otherwise the operation is silently skipped.
                    int tableLink = args.ObjectLinks[0];
                    ReportTablePresenter tablePresenter = GetTablePresenter(tableLink);
                    if (tablePresenter != null && tablePresenter.SimpleModel != null && tablePresenter.SimpleModel.Outcome != null && tablePresenter.View != null)
                    {
                        switch (args.OperationCode)
                        {
                            case RelationIDs.ROW_ANALYSIS:
                                tablePresenter.View.TryAnalizeActiveRow();
                                break;
                            case RelationIDs.CELL_ANALYSIS:
                                tablePresenter.View.TryAnalizeActiveCell();
                                break;
                            case RelationIDs.CELL_CALC_ANALYSE:
                                tablePresenter.View.TryAnalyzeActiveCellCalc();
                                break;
                            case RelationIDs.ABOUT_TABLE:
                                tablePresenter.View.TryShowTableInfo();
                                break;
                            case RelationIDs.ABOUT_CELL:
                                tablePresenter.View.TryShowCellInfo();
                                break;
                            case RelationIDs.ABOUT_TIME:
                                tablePresenter.View.TryShowTableOpenInfo();
                                break;
                            case RelationIDs.PRINT_TABLE:
                                tablePresenter.View.TryPrintTable();
                                break;
                            case RelationIDs.DETALIZE_IN_SMETA:
                                tablePresenter.View.TryDetalizeTableCellInSmeta();
                                break;
                        }
                    }
                    break;
                case RelationIDs.EXPORT:
                    SavedFormTasks.ExportSavedForms(new List<SavedFormOpenInfo> { SimpleModel.SavedFormInfo });
                    break;
                // The check mode is read from TMODE. A TABLE_LINK above 0 limits the check to that
                // table; 0 or less checks the whole form. The settings dialog is opened with this
                // view context blocked. Its result reaches CheckInsideKS through the CHECK_KS case
                // of OnValuesSelected.
                case RelationIDs.CHECK_KS:
                    SerializableDictionary<string> additional = args.Additional;
                    CheckKSMode mode = (CheckKSMode) additional["TMODE"];
                    var tableLnk = DictionaryHelper.GetIntValue(additional, Names.TABLE_LINK);
                    SavedFormCheckKSInfo checkKSInfo = new SavedFormCheckKSInfo(SimpleModel.SavedFormInfo);
                    if (tableLnk > 0)
                    {
                        checkKSInfo.TableLinks = new List<int>{tableLnk};
                    }
                    ReportCalculationsSettingsIdentifier identifier = new ReportCalculationsSettingsIdentifier
                    {
                        ActionType = ActionType.CHECK_DOCUMENT_INSIDE_KS,
                        SavedForms = new List<SavedFormOpenInfo> { checkKSInfo },
                        CheckKSMode = mode
                    };
                    OnValuesSelecting(new SelectingViewEventArgs.Builder(RelationIDs.CHECK_KS).BlockingViewContext(ViewContext).OutcomeIdentifier(identifier).MultiSelect(true).Build());
                    break;
                // Same as the inner check, but for CHECK_INTERDOCUMENT_KS on the whole form. There
                // is no table restriction, and the "CHECK_MDKS" relation name is used.
                case "CHECK_MDKS":
                    CheckKSMode mode2 = (CheckKSMode) args.Additional["TMODE"];
                    ReportCalculationsSettingsIdentifier identifier2 = new ReportCalculationsSettingsIdentifier
                    {
                        ActionType = ActionType.CHECK_INTERDOCUMENT_KS,
                        SavedForms = new List<SavedFormOpenInfo> {SimpleModel.SavedFormInfo},
                        CheckKSMode = mode2
                    };
                    OnValuesSelecting(new SelectingViewEventArgs.Builder("CHECK_MDKS").BlockingViewContext(ViewContext).OutcomeIdentifier(identifier2).MultiSelect(true).Build());
                    break;
                // EArchiveLink is parsed into a LinkString, and a separate download task runs for
                // each file link it lists.
                case RelationIDs.E_ARCHIVE:
                    Allabex.FileArchive.DomainObjects.OutcomeIdentifiers.LinkString eariFileIdent = new Allabex.FileArchive.DomainObjects.OutcomeIdentifiers.LinkString(SimpleModel.EArchiveLink);
                    foreach (string eArchiveLink in eariFileIdent.Files)
                    {
                        TaskProvider.Tasks["Meta.FileArchive.DownloadFile"].Execute(new Dictionary<string, object>() { { "link", eArchiveLink } });
                    }
                    break;
                // ObjectLinks[0] is passed to the model as the copy's source. Only a failure
                // handler is attached, so a successful copy shows no message.
                case RelationIDs.COPY_FILES:
                    BeginBackgroundCommand("Копирование прикрепленных файлов...",
                                           BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
                                           {
                                               SimpleModel.CopyFiles(bgHandler, args.ObjectLinks[0]);
                                               return true;
                                           }).
                                            OnFailed((s2, e2) => Tasks.SaveAndShowSvodError("Ошибка при копировании прикрепленных файлов", e2))
                        );
                    break;
                // Both cases open the file signature dialog with the chosen file links as Current.
                // The PRINT_FILE_EDS_INFO case asks for the HTML variant.
                case RelationIDs.SHOW_FILE_EDS_INFO:
                    OnValuesSelecting(new SelectingViewEventArgs(RelationIDs.SHOW_FILE_EDS_INFO, args.ObjectLinks));
                    break;
                case RelationIDs.PRINT_FILE_EDS_INFO:
                    OnValuesSelecting(new SelectingViewEventArgs(RelationIDs.SHOW_FILE_EDS_INFO_HTML, args.ObjectLinks));
                    break;
                // The signing context describes each chosen file by its link, using the model's
                // file information. A temporary directory is set only when the additional
                // arguments contain a non-empty FILE_TEMP_PATH.
                case RelationIDs.SIGN_FILES:
                    EdsFileSignContext context = new EdsFileSignContext
                    {
                        ObjectLinks = args.ObjectLinks,
                        SavedFormLink = SimpleModel.Identifier.SavedFormLink,
                        FilesDescriptions = new SerializableDictionary<int, SerializableDictionary<string, object>>(args.ObjectLinks.ToDictionary(fl => fl, fl => SimpleModel.GetSavedFormFileInfo(fl).ToDictionary()))
                    };
                    if (args.Additional != null && !string.IsNullOrEmpty(args.Additional.GetStringValue(Names.FILE_TEMP_PATH)))
                    {
                        context.TempDirToSaveFiles = args.Additional.GetStringValue(Names.FILE_TEMP_PATH);
                    }
                    TrySignObjects(context);
                    break;
                case RelationIDs.UNSIGN_FILES:
                    UnsignFiles(args.ObjectLinks);
                    break;
                case RelationIDs.SEND_MAIL:
                    SavedFormTasks.SendSavedFormByMail(this, SimpleModel.SavedFormInfo);
                    break;
                // Clears the form's data on the server. The presenter reloads only when the clear
                // completed with CompleteState.OK.
                case RelationIDs.CLEAR_REPORT:
                    BeginBackgroundCommand("Очистка отчета...",
                                           BghInViewContextBuilder.FromBackgroundCommand(bghandler =>
                                                                                         {
                                                                                             LoadDataModel2
                                                                                                 .ClearReport(bghandler, SimpleModel.SavedForm.LinkSavedForm, new LoadDataContext2(DataSource, false));
                                                                                             return true;
                                                                                         }).OnFailed(
                                               (s2, e2) => Tasks.SaveAndShowSvodError("Ошибка при удалении строк отчета", e2)).
                                               OnCompleted((s3, e3) => 
                                               {
                                                    if (e3 == CompleteState.OK)
                                                    {
                                                        BeginReload();
                                                    }
                                               }));
                    break;
                // Opens the attached files of the form definition. FormDescription[LINK_FORM] is
                // unboxed as int, so the stored value must be a boxed int.
                case RelationIDs.ATTACHED_FILE:
                    DomainProvider.ResolvePresenter<FormFilesPresenter>(DataSource, SvodViewModes.Dictionary.FORM_FILES,
                                                                        new BaseDictionaryIdentifier
                                                                        {
                                                                            ObjectLinks =
                                                                                new List<int>
                                                                                    {
                                                                                        (int)
                                                                                        SimpleModel.FormDescription[Names.LINK_FORM]
                                                                                    }
                                                                        },
                                                                        new FrameContext(FrameType.ADVANCED)
                                                                        {
                                                                            FrameInfo =
                                                                                new FrameInfo
                                                                                    {
                                                                                        Text = "Прикрепленные файлы",
                                                                                        Icon = ResourceProvider.LoadIconFromImage("document")
                                                                                    }
                                                                        }).
                        BeginOpen();
                    break;
                case RelationIDs.OPEN_REPORT_STRUCT:
                    ReportStructTasks.OpenReportStruct(
                        new FormInfo(SimpleModel.SavedFormInfo.DataSourceID, SimpleModel.SavedFormInfo.FormLink)
                            {
                                FormCode = SimpleModel.ReportTask.FormCode,
                                IsPackageAccess = true
                            }, null);
                    break;
                case RelationIDs.SEND_SKK:
                    RPNSURTasks.ExecuteStep5(this, SimpleModel.SavedForm.LinkSavedForm);
                    break;
                case RelationIDs.EXECUTE_TASK:
                    ExecuteTask(args);
                    break;
            }
        }

        /// <summary>
        /// Additional["DATA"] must be a dictionary whose TASKS entry describes the task. This
        /// presenter, the model, the view, the form and task links and the form info are added to
        /// that dictionary. Both LINK and LINK_SAVED_FORM get the same form link. The entries are
        /// added even when TASKS is null, but the task runs by its name only when it is not null.
        /// </summary>
        public override void ExecuteTask(ObjectGroupOperationEventArgs args)
        {
            SerializableDictionary<string> additional = (SerializableDictionary<string>)args.Additional["DATA"];
            SvodTaskDescription task = (SvodTaskDescription)additional["TASKS"];
            additional.Add("PRESENTER", this);
            additional.Add("OUTCOMEINFO", SimpleModel);
            additional.Add("VIEW", View);
            additional.Add("LINK", SimpleModel.SavedForm.LinkSavedForm);
            additional.Add("LINK_SAVED_FORM", SimpleModel.SavedForm.LinkSavedForm);
            additional.Add("LINK_TASK", SimpleModel.SavedForm.LinkTask);
            additional.Add("savedForm", SimpleModel.SavedFormInfo);
            additional.Add("savedForms", new List<SavedFormOpenInfo>() { SimpleModel.SavedFormInfo });
            if (task != null)
            {
                TaskProvider.Tasks[task.TaskName].Execute(additional);
            }            
        }

        #region Overrides of BaseSvodSimplePresenter
        /// <summary>
        /// The context is cast to EdsFileSignContext, so any other signing context type throws
        /// InvalidCastException here.
        /// </summary>
        public override void FillSignContext(IBackgroundHandler bgHandler, EdsSignContext context)
        {
            SimpleModel.FillSignContext(bgHandler, (EdsFileSignContext) context);
        }

        /// <summary>
        /// The signed data is stored as file signatures by the model, and its save result is
        /// returned to the base signing flow.
        /// </summary>
        public override SvodSaveResult OnDataSignedInternal(IBackgroundHandler bgHandler, EdsSignEventArgs args)
        {
            return SimpleModel.SignFiles(bgHandler, args.SignContext);
        }

        /// <summary>
        /// After the base handler, the file list accepts its pending changes on ErrorID 0 and
        /// rejects them on any other error. It is left as is when there is no result. The view is
        /// always refreshed. For errors, the full protocol is preferred, and the plain logic errors
        /// are shown only when no full protocol exists.
        /// </summary>
        public override void OnSignObjectsCompleted(SvodSaveResult saveResult, EdsSignContext signContext)
        {
            base.OnSignObjectsCompleted(saveResult, signContext);

            if (saveResult != null)
            {
                if (saveResult.ErrorID == 0)
                {
                    SimpleModel.SavedFormFiles.AcceptChanges();
                }
                else
                {
                    SimpleModel.SavedFormFiles.RejectChanges();
                }
            }
            View.AfterLoadSavedFormFiles();
            if (saveResult != null && saveResult.ErrorID != 0)
            {
                 if(saveResult.FullSaveResultProtocol != null)
                {
                    View.ShowHtmlProtocol(saveResult.FullSaveResultProtocol.Protocol.ToString());
                }
                else
                {
                    View.ShowLogicErrors(saveResult);
                }
            }
        }
        #endregion

        #region Снятие подписи с файла

        /// <summary>
        /// Removes signatures from the given files in the background. The file list view is
        /// refreshed on completion, and a nonzero ErrorID is shown as logic errors.
        /// </summary>
        private void UnsignFiles(List<int> filesLinks)
        {
            SvodSaveResult saveResult = null;
            BeginBackgroundCommand("Снятие подписи...",
                                   BghInViewContextBuilder.FromBackgroundCommand(bgHandler =>
                                   {
                                       saveResult = SimpleModel.UnsignFiles(bgHandler, filesLinks);
                                       return true;
                                   }).
                                       OnCompleted((s3, e3) =>
                                       {
                                           View.AfterLoadSavedFormFiles();
                                           if (saveResult != null && saveResult.ErrorID != 0)
                                           {
                                               View.ShowLogicErrors(saveResult);
                                           }
                                       }).
                                       OnProgress(OnProgress).
                                                               OnFailed((s2, e2) => Tasks.SaveAndShowSvodError("Ошибка при снятии подписи", e2))
                );
        }
        #endregion

        /// <summary>
        /// Sends the document along its route through the "Meta.BPMS.SendRoute" task. The outcome
        /// info is read from OutcomeInfoStorage under BpmsKey, which OnOpened fills when the key
        /// exists. The document and object links are passed as invariant-culture strings, and the
        /// model's BPMS status as text.
        /// </summary>
        public void SendRoute()
        {
            IOutcomeInfo model = OutcomeInfoStorage.GetInstance(SimpleModel.BpmsKey).Get(SimpleModel.BpmsKey);
            var dict = new Dictionary<string, object>
                           {
                               {"OutcomeInfo", model},
                               {"Key", SimpleModel.BpmsKey},
                               {"docLink", SimpleModel.Identifier.SavedFormLink.ToString(CultureInfo.InvariantCulture)},
                               {
                                   "objectLink",
                                   SimpleModel.SavedForm.ObjectLink.ToString(CultureInfo.InvariantCulture)
                               },
                               {"stepStatus", SimpleModel.BPMSStatus.ToString()}
                           };
            TaskProvider.Tasks["Meta.BPMS.SendRoute"].Execute(dict);
        }
    }
}
