/*
 * Acts on the values that selection dialogs return to the report task list presenter.
 * OnValuesSelected switches on the context's RelationID and unpacks the selected dictionaries into
 * calls that create reports, run a svod, consolidate, run check-sum checks, print, autofill or
 * sign. New reports go through CreateOneReport and NewReport for a single form, or through
 * CreateFewReports for a batch saved in the background. Both paths end in the static Reload, which
 * finds the presenter registered for a data source and starts a reload. The freeze helpers at the
 * end do nothing on the web client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Core.DomainModels;
using Allabex.Core.Identifiers;
using Allabex.Svod.DomainControllers;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.Views.Abstract;
using Allabex.Svod.Views.Events.Report;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Report;
using System.Data;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.CheckSums;
using Allabex.Svod.Utils.Constants;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainObjects;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Core.Data;
using Allabex.Svod.DomainPresenters.Presenters.CheckSums;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.CheckSums;


namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    public partial class ReportTaskListPresenter : BaseSvodSimplePresenter<IReportTaskListView, ReportTaskListModel>
    {
        /// <summary>
        /// selectedValues is a list of dictionaries whose keys depend on the dialog that produced
        /// them, and each case casts them to the types it expects. A wrong type throws an invalid
        /// cast. Most cases index selectedValues[0] or [1] without checking the count, and only NEW
        /// and REPORT_EDS_MODEL look at it first. A RelationID that matches no case does nothing,
        /// and the switch compares strings exactly.
        /// </summary>
        public override void OnValuesSelected(object sender,
                                              DictionaryList selectedValues,
                                              BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "NEW":
                    {
                        var newTaskPresenter       = (ReportNewTaskPresenter) sender;
                        var newTask                = newTaskPresenter.SimpleModel;
                        if (selectedValues.Count == 1)
                        {
                            // LINK_FORM is unboxed directly to int, so it must have been stored as
                            // an int.
                            int linkForm          = (int) ((SerializableDictionary<string>) selectedValues[0])["LINK_FORM"];
                            var attributesEdTable = newTask.GetAttributeEditTable(linkForm);
                            // The filter string becomes "[CHECKED] = 1". With no attribute table,
                            // or with 0 or 1 checked attribute rows, one report is created. With 2
                            // or more checked rows, the batch path creates several reports for the
                            // one form.
                            if (attributesEdTable == null || attributesEdTable.Select(string.Format("[{0}] = 1", "CHECKED")).Length < 2)
                            {
                                this.CreateOneReport(newTaskPresenter, selectedValues);
                            }
                            else
                                this.CreateFewReports(newTaskPresenter, selectedValues);
                        }
                        else if (selectedValues.Count > 1)
                        {
                            // Several selected forms always take the batch path, whatever their
                            // attributes are.
                            this.CreateFewReports(newTaskPresenter, selectedValues);
                        }

                    }
                    break;
                case "SVOD":
                    {
                        // The svod type and the target saved forms come from the context that
                        // opened the dialog. The dialog's own choices come from selectedValues[0].
                        var selectedParameters  = (SerializableDictionary<string>) modifyingContext.Current;
                        var svodType            = (ReportSvodType) selectedParameters["TYPE"];
                        var savedFormLinks      = (List<int>) selectedParameters["LINK_SAVED_FORM"];

                        var svodParameters      = (SerializableDictionary<string>)selectedValues[0];

                        // Every svod option is optional. A missing key gives null, and because of
                        // "as" a value of another type also gives null.
                        var selectedTableList   =
                            svodParameters.ContainsKey("DATA") ?
                            (svodParameters["DATA"] as DataTable) :
                            null;
                        var selectedForms       = svodParameters.ContainsKey("LINK_FORM") ? svodParameters["LINK_FORM"] as List<int> : null;
                        var selectedHierarchies = svodParameters.ContainsKey("LINK_BUDGET_HIERARCHY") ? svodParameters["LINK_BUDGET_HIERARCHY"] as List<int> : null;
                        var selectedTables      = svodParameters.ContainsKey("LINK_TABLE") ? svodParameters["LINK_TABLE"] as List<int> : null;
                        // A missing flag counts as false, but a flag that is present must be a
                        // bool or the cast throws.
                        var summarizeValues     = svodParameters.ContainsKey("CALCULATE_RESULTS") && (bool)svodParameters["CALCULATE_RESULTS"];
                        var overwrite           = svodParameters.ContainsKey("OVERWRITE") && (bool)svodParameters["OVERWRITE"];
                        var selectedColumns     = svodParameters.ContainsKey("COL") ? svodParameters["COL"] as List<int> : null;
                        // A missing CHANGE_STATUS_NASTR gives a null int?, while a present value
                        // is converted with Convert.ToInt32.
                        var changeStatusValue   = svodParameters.ContainsKey("CHANGE_STATUS_NASTR") ? Convert.ToInt32(svodParameters["CHANGE_STATUS_NASTR"]) : new int?();


                        // A null period type or period number on the task list identifier is
                        // passed as 1.
                        ReportCalculationsPresenter.Svod(this,
                                                         svodType,
                                                         savedFormLinks,
                                                         selectedForms,
                                                         selectedHierarchies,
                                                         selectedTables,
                                                         selectedColumns,
                                                         summarizeValues,
                                                         selectedTableList,
                                                         SimpleModel.Identifier.Year,
                                                         SimpleModel.Identifier.PeriodType ?? 1,
                                                         SimpleModel.Identifier.PeriodNumber ?? 1,
                                                         overwrite: overwrite,
                                                         changeStatusValue: changeStatusValue);
                        break;
                    }
                case "REPORT_CONSOLIDATION":
                case "CONSOLIDATION":
                    {
                        // Consolidation needs two entries: rule links come from the first, saved
                        // form links from the second.
                        var rulesLinks          = (List<int>) ((SerializableDictionary<string>)selectedValues[0])["RULES_LINKS"];
                        var savedFormLinks      = (List<int>) ((SerializableDictionary<string>)selectedValues[1])["LINK_SAVED_FORM"];

                        ReportCalculationsPresenter.Consolidate(this, savedFormLinks, rulesLinks);

                        // After the consolidation call, the view gets the same selections and
                        // context. This step is skipped when there is no view.
                        ISelectedView selectedView = View;
                        if (selectedView != null)
                            selectedView.Selected(selectedView, selectedValues, modifyingContext, SimpleModel);
                        break;
                    }
                case "CHECK_SUMS_DOCUMENT_INSIDE":
                    {
                        // Group links are the keys of the first dictionary, parsed as ints, and
                        // its values are ignored. For example, keys "5" and "12" give [5, 12].
                        var groupLinks          = ((SerializableDictionary<string>)selectedValues[0]).Keys.Select(l => Convert.ToInt32(l)).ToList();

                        // In this case the saved forms come from the context, not from
                        // selectedValues[1] as in the between-document check.
                        var checkTypes          = (SerializableDictionary<string>) modifyingContext.Current;
                        var savedFormLinks      = (List<int>)checkTypes["LINK_SAVED_FORM"];

                        var rules               = new List<int>();
                        var checkDown           = default(CheckKSMode);

                        // CHECK is unboxed as a byte before the enum cast, so it must be stored as
                        // a byte. Without the key, checkDown keeps the enum's default value.
                        if (((SerializableDictionary<string>)selectedValues[1]).ContainsKey("CHECK"))
                            checkDown = (CheckKSMode)(byte)((SerializableDictionary<string>) selectedValues[1])["CHECK"];

                        if (((SerializableDictionary<string>)selectedValues[1]).ContainsKey("RULES"))
                            rules = (List<int>)((SerializableDictionary<string>)selectedValues[1])["RULES"];

                        // The background command is built from acs on first use and then reused by
                        // later checks.
                        if (abp == null)
                            abp = new BackgroundCommand(acs);

                        // The inside check runs in the OnCompleted callback after the background
                        // command finishes. It passes an empty list for the third link list and
                        // uses the Pd protocol type.
                        BeginBackgroundCommand(
                            "Подготовка к проверке КС...",
                            new BackgroundHandlerInViewContextBuilder(abp)
                                                .OnCompleted((s2, e2) =>
                                                            ReportCalculationsPresenter.CheckInsideKS(this, 
                                                                                                        savedFormLinks, 
                                                                                                        groupLinks, 
                                                                                                        new List<int>(), 
                                                                                                        rules, 
                                                                                                        checkDown, 
                                                                                                        KSProtocolType.Pd))
                        );
                        break;
                    }
                case "CHECK_SUMS_BETWEEN_DOCUMENT":
                    {
                        // Unlike the inside check, saved form links are read from the second
                        // selection here, together with CHECK and RULES.
                        var groupLinks          = ((SerializableDictionary<string>)selectedValues[0]).Keys.Select(l => Convert.ToInt32(l)).ToList();
                        var savedFormLinks      = (List<int>) ((SerializableDictionary<string>)selectedValues[1])["LINK_SAVED_FORM"];
                        var rules               = new List<int>();
                        var checkDown           = default(CheckKSMode);

                        if (((SerializableDictionary<string>)selectedValues[1]).ContainsKey("CHECK"))
                            checkDown           = (CheckKSMode)(byte)((SerializableDictionary<string>) selectedValues[1])["CHECK"];

                        if (((SerializableDictionary<string>)selectedValues[1]).ContainsKey("RULES"))
                            rules               = (List<int>)((SerializableDictionary<string>)selectedValues[1])["RULES"];

                        // Built from acu on first use and then reused, like the field in the
                        // inside check.
                        if (abr == null)
                            abr = new BackgroundCommand(acu);

                        // CheckOutsideKS runs only once the background command has completed.
                        BeginBackgroundCommand(
                            "Подготовка к проверке МДКС...",
                            new BackgroundHandlerInViewContextBuilder(abr)
                                .OnCompleted((s2, e2) =>
                                                            ReportCalculationsPresenter.CheckOutsideKS(this,
                                                                                                       savedFormLinks,
                                                                                                       groupLinks,
                                                                                                       rules,
                                                                                                       checkDown))
                       );

                        break;
                    }
                case "PRINT_OPTIONS":
                case "PRINT_PREVIEW":
                    {
                        // The print options table comes from DATA in the first selection. The
                        // reports to print come from the int-keyed dictionary carried by the
                        // context.
                        var selectedParameters      = (SerializableDictionary<string>) selectedValues[0];
                        var printOptions            = (DataTable) selectedParameters["DATA"];

                        var printReportsParameters  = (SerializableDictionary<int, string>) modifyingContext.Current;
                        var printReports            = BuildPrintReportsTable(printReportsParameters);

                        var printArgs               = new PrintReportEventArgs(SimpleModel)
                                                       {
                                                           PrintOptions     = printOptions,
                                                           PrintReports     = printReports
                                                       };

                        // Only PRINT_PREVIEW switches to preview. PRINT_OPTIONS leaves whatever
                        // PrintMode PrintReportEventArgs starts with.
                        if (string.Equals("PRINT_PREVIEW",
                            modifyingContext.RelationID, StringComparison.InvariantCultureIgnoreCase))
                            printArgs.PrintMode = PrintMode.Preview;

                        // On the web client, more than one report is not printed here. For
                        // example, 3 report rows cause the options and reports to be copied into
                        // the model and stored, BATCH_PRINT to be added to the selected
                        // parameters, and the method to return. With 1 row it prints directly.
                        if (printReports.Rows.Count > 1 && SvodApplication.IsWebClient)
                        {
                            // DataTable.Copy stores separate tables with the same structure and
                            // data, so later changes to the local tables do not reach the stored
                            // model.
                            SimpleModel.PrintOptions    = printOptions.Copy();
                            SimpleModel.PrintReports    = printReports.Copy();
                            ((SimpleModel)SimpleModel).Store();

                            selectedParameters.Add("BATCH_PRINT", printReportsParameters);
                            return;
                        }

                        OnPrintReport(printArgs, selectedParameters);
                        break;
                    }
                case "REPORT_AUTOFILL":
                case "AUTOFILL":
                {
                    // All four autofill keys are read with direct casts, so each must be present
                    // and of the right type.
                    var data = (SerializableDictionary<string>)selectedValues[0];

                    var parameters = (List<int>)data["LINK_SAVED_FORM"];
                    var linkGroup = (int)data["LINK_GROUP"];
                    var clearForm = (bool)data["CLEAR_FORM"];
                    var calcTotal = (bool)data["CALC_TOTAL"];

                    ReportCalculationsPresenter.AutoFill(this, parameters, linkGroup, clearForm, calcTotal);
                    break;
                }
                case "CREATE_AND_AUTOFILL":
                    // The whole selection list is passed through unchanged.
                    ReportCalculationsPresenter.CreateAndAutoFill(this, selectedValues);               
                    break;
                case "REPORT_EDS_MODEL":
                    {
                        // An empty selection signs nothing.
                        if (selectedValues.Count <= 0)
                            break;

                        // Builds an in-memory table with form link, level and certificate name
                        // columns. Each selection becomes one row, so SignReports gets them all in
                        // one call.
                        var signData                = new DataTable();
                        TableEntitySchema Schema    = new TableEntitySchema("signData")
                                                        {
                                                            new EntitySchemaElement("LINK_SAVED_FORM", typeof(int)), 
                                                            new EntitySchemaElement("LINK_LEVEL", typeof(int)), 
                                                            new EntitySchemaElement("SERT_NAME", typeof(string))
                                                        };

                        SvodEntitySchema.ApplyEntitySchema(signData, Schema);
                        foreach (var item in selectedValues)
                        {
                            var dataRow = signData.NewRow();
                            // Each selected item must provide all three keys.
                            dataRow["LINK_SAVED_FORM"] = item["LINK_SAVED_FORM"];
                            dataRow["LINK_LEVEL"] = item["LINK_LEVEL"];
                            dataRow["SERT_NAME"] = item["SERT_NAME"];
                            signData.Rows.Add(dataRow);
                        }

                        ReportCalculationsPresenter.SignReports(this, signData);
                        break;
                    }
                case "REPORT_SVOD_CALC":
                    // Only raises the view's open-report event, without using the selected values.
                    this.View.OnOpenReportEvent();
                    break;
                    
            }
        }

        #region Создание нового отчета

        /// <summary>
        /// Creates a single report for the first selected form. If the form is not in the new
        /// task's form table, nothing happens and no error is shown. Otherwise it builds the values
        /// that NewReport reads.
        /// </summary>
        private void CreateOneReport(ReportNewTaskPresenter newTaskPresenter, DictionaryList selectedValues)
        {
            var newTask               = newTaskPresenter.SimpleModel;
            var newTaskIdentifier     = newTask.Identifier;
            int  linkForm             = (int) ((SerializableDictionary<string>) selectedValues[0])["LINK_FORM"];
            var  row                  = GetFormRow(newTaskPresenter, linkForm);

            if (row != null)
            {
                // The form's own period type, used both to pick the report's period type and to
                // decide its period number.
                var periodType = Convert.ToByte(row["PERIOD_TYPE"]);

                // PERIOD_NUMBER keeps the task's number when the form's and task's period types
                // share a bit. For example, form 2 and task 3 share bit 2, so the number is kept.
                // Form 4 and task 3 share none, so DateUtils supplies a corrected number. A null
                // task period type also leads to the DateUtils branch. ACTIVE_LINKS is ordered
                // organization then budget, the order NewReport reads it in.
                var values = new SerializableDictionary<string>
                {
                    {"LINK_FORM",       (int) row["LINK_FORM"]},
                    {"YEAR",            newTaskIdentifier.Year},
                    {"CODE",            row["CODE"].ToString().Trim()},
                    {"PERIOD_TYPE",     DateUtils.GetPeriodType(periodType, newTaskIdentifier.PeriodType)},
                    {"PERIOD_NUMBER",   (periodType & newTaskIdentifier.PeriodType) > 0 ? newTaskIdentifier.PeriodNumber : DateUtils.GetCorrectPeriodNumber(periodType, newTaskIdentifier.PeriodType, newTaskIdentifier.PeriodNumber)},
                    {"ACTIVE_LINKS",    new int?[] { newTaskIdentifier.OrganizationLink, newTaskIdentifier.BudgetLink }}
                };

                //Если форма имеет атрибуты, значит их необходимо перенести
                var attrs               = newTask.GetAttributeEditTable(linkForm);
                // The first checked attribute row is used, or the first row when none is checked.
                // Its columns become the ATTRIBUTES_FORM dictionary that NewReport passes on.
                if (attrs != null && attrs.Rows.Count > 0)
                {
                    var checedAttribute = attrs.Select(string.Format("[{0}] = 1", "CHECKED"));
                    var values1         = checedAttribute.Length > 0 ? checedAttribute[0] : attrs.Rows[0];
                    values.Add("ATTRIBUTES_FORM", new SerializableDictionary<string>(values1.ToDictionary()));
                }

                // Zero as linkCopyFrom.
                NewReport(values, 0);
            }
        }


        /// <summary>
        /// Saves a new task covering every selected form, as one background command. A form row
        /// table is built, signer, status and properties are taken from the new-task dialog, and
        /// the model is saved. The list reloads on success, and failures are shown and logged.
        /// </summary>
        private void CreateFewReports(ReportNewTaskPresenter newTaskPresenter, DictionaryList selectedValues)
        {
            var newTask = newTaskPresenter.SimpleModel;
            var newTaskIdentifier = newTask.Identifier;

            BeginBackgroundCommand(
                "Сохранение...",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand((s2, e2) =>
                    {
                        // Columns are added in the same order as the positional values in Rows.Add
                        // below, so the two must change together.
                        var dataTable = new DataTable("FORM_LIST");
                        dataTable.Columns.Add("LINK_FORM", typeof(int));
                        dataTable.Columns.Add("CODE", typeof(string));
                        dataTable.Columns.Add("NUMBER", typeof(string));
                        dataTable.Columns.Add("PERIOD_TYPE", typeof(byte));
                        dataTable.Columns.Add("PERIOD_NUMBER", typeof(int));
                        dataTable.Columns.Add("PERIOD_TYPE1", typeof(byte));
                        dataTable.Columns.Add("PERIOD_NUMBER1", typeof(int));
                        dataTable.Columns.Add("PERIOD_TYPE2", typeof(byte));
                        dataTable.Columns.Add("PERIOD_NUMBER2", typeof(int));

                        foreach (var val in selectedValues)
                        {
                            // A selected form not found in the new task's form table is skipped
                            // without a row.
                            var row = GetFormRow(newTaskPresenter, (int)val["LINK_FORM"]);

                            if (row != null)
                            {
                                var periodType = Convert.ToByte(row["PERIOD_TYPE"]);

                                var parameters = new SerializableDictionary<string>
                                {
                                    {"LINK_FORM", (int) row["LINK_FORM"]},
                                    {"YEAR", newTaskIdentifier.Year},
                                    {"CODE", row["CODE"].ToString().Trim()},
                                    {"PERIOD_TYPE", DateUtils.GetPeriodType(periodType, newTaskIdentifier.PeriodType)},
                                    {"PERIOD_NUMBER", (periodType & newTaskIdentifier.PeriodType) > 0 ? newTaskIdentifier.PeriodNumber : DateUtils.GetCorrectPeriodNumber(periodType, newTaskIdentifier.PeriodType, newTaskIdentifier.PeriodNumber)},
                                    {"ACTIVE_LINK_ORG", newTaskIdentifier.OrganizationLink},
                                    {"ACTIVE_LINK_BL", newTaskIdentifier.BudgetLink}
                                };

                                // NEXT_NUMBER and the PERIOD_TYPE1/2 and PERIOD_NUMBER1/2 keys are
                                // read below but not set above. They come from this call filling
                                // the same dictionary.
                                newTask.GetNextReportNumber(parameters);

                                dataTable.Rows.Add(
                                    parameters["LINK_FORM"],
                                    parameters["CODE"],
                                    parameters["NEXT_NUMBER"],
                                    parameters["PERIOD_TYPE"],
                                    parameters["PERIOD_NUMBER"],
                                    parameters["PERIOD_TYPE1"],
                                    parameters["PERIOD_NUMBER1"],
                                    parameters["PERIOD_TYPE2"],
                                    parameters["PERIOD_NUMBER2"]
                                );
                            }
                        }

                        // The batch is handed to the task model as its selected scheme, one row
                        // per form.
                        SimpleModel.SelectedScheme = new SelectScheme(dataTable);

                        // Picks the signer data of the first selected form, in selection order,
                        // that has an entry. If none has one, it is the default value.
                        SimpleModel.SelectedSigner = (from val in selectedValues
                                                      let linkForm = (int) val["LINK_FORM"]
                                                      from data in newTask.SelectSignerData
                                                      where data.Key == linkForm
                                                      select data.Value).FirstOrDefault();

                        // The status is taken from the dialog's status control. It is null if its
                        // tag is not an NIntAndLabel.
                        SimpleModel.InSvodStatus = newTaskPresenter.View.FrmOtchSelectStatus.TagValue as NIntAndLabel;

                        // The cast requires the dialog's view to be a ReportNewTaskView and throws
                        // otherwise.
                        SimpleModel.TaskProperties = ((ReportNewTaskView) newTaskPresenter.View).GetProperties();
                        bool readyToSave;
                        // The readyToSave result is not checked.
                        SimpleModel.Save(out readyToSave);
                    })
                ).OnCompleted((s2, e2) =>
                {
                    // The reload is passed isAutomaticalyReload = true, so it only happens when
                    // the AutoUpdateReportList setting is on.
                    Reload(DataSource, null, true);
                }).OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3))
            );
        }


        /// <summary>
        /// Turns the values from CreateOneReport into a NewReportDescription. The saved-form table
        /// is created in the background, and the list reloads once that completes.
        /// </summary>
        private void NewReport(SerializableDictionary<string> values, int linkCopyFrom)
        {
            // A null organization or budget link becomes 0.
            var linkOfOrganization      = ((int?[]) values["ACTIVE_LINKS"])[0] ?? 0;
            var linkOfBudget            = ((int?[]) values["ACTIVE_LINKS"])[1] ?? 0;

            // The saved form and task get fake links from SvodConstants. Rights are created from
            // the model's statuses with the first argument true.
            var args = new NewReportDescription
            {
                BudgetHierarchyLink     = 0,
                BudgetLink              = linkOfBudget,
                FormCode                = values["CODE"].ToString(),
                FormLink                = Convert.ToInt32(values["LINK_FORM"]),
                OrganizationLink        = linkOfOrganization,
                PeriodNumber            = Convert.ToInt32(values["PERIOD_NUMBER"]),
                PeriodType              = Convert.ToByte(values["PERIOD_TYPE"]),
                SavedFormLink           = SvodConstants.GetFakeLink(),
                SvodType                = ReportSvodType.None,
                TableLink               = null,
                TaskLink                = SvodConstants.GetFakeLink(),
                Year                    = Convert.ToInt32(values["YEAR"]),
                LinkCopyFrom            = linkCopyFrom,
                ObjectRights            = new ObjectRights(true, SimpleModel.Statuses)
            };

            // Attributes are only present when CreateOneReport found an attribute table with rows.
            if (values.ContainsKey("ATTRIBUTES_FORM"))
                args.Attributes = (SerializableDictionary<string>) values["ATTRIBUTES_FORM"];

            BeginBackgroundCommand(
                "Новый отчет...",
                new BackgroundHandlerInViewContextBuilder(
                    new BackgroundCommand((s2, e2) => NewSavedFormTable.NewTableSavedReport(this, args))
                ).OnCompleted((s2, e2) =>
                {
                    Reload(DataSource, null, true);

                }).OnFailed((s3, e3) => ErrorHelper.ShowAndLogError(e3.Message, e3))
            );
        }

        #endregion

        /// <summary>
        /// Returns the first row of the new task's first outcome table with the given LINK_FORM, or
        /// null if there is none. For form 17 the filter is "[LINK_FORM] = 17".
        /// </summary>
        private DataRow GetFormRow(ReportNewTaskPresenter presenter, int formLink) {
            var rows = presenter.SimpleModel.Outcome.Data.Tables[0].Select(string.Format("[{0}] = {1}", "LINK_FORM", formLink));
            if (rows.Length <= 0) return null;

            return rows[0];
        }

        #region Перезагрузка списка отчетов

        /// <summary>
        /// Reload without overriding the show mode.
        /// </summary>
        public static void Reload(DataSource dataSource, bool isAutomaticalyReload)
        {
            Reload(dataSource, null, isAutomaticalyReload);
        }


        /// <summary>
        /// Resolves the task list presenter for the data source and does nothing unless it has a
        /// model with an outcome. An automatic reload is skipped when AutoUpdateReportList is off,
        /// while a manual reload ignores that setting. The navigation model's task list info is
        /// cleared before BeginReload. A show mode override is only passed when showMode has a
        /// value.
        /// </summary>
        public static void Reload(DataSource dataSource, ViewShowMode? showMode, bool isAutomaticalyReload)
        {
            var presenter = DomainProvider.ResolvePresenter<ReportTaskListPresenter>(dataSource);
            if (presenter != null && presenter.SimpleModel != null && presenter.SimpleModel.Outcome != null)
            {
                if (isAutomaticalyReload)
                    if (!presenter.SimpleModel.Settings.AutoUpdateReportList)
                        return;

                var navigationModel = presenter.NavigationModel;
                if (navigationModel != null)
                    navigationModel.ClearTaskListInfo();

                ViewContext.OverrideProperties properties = null;
                if (showMode.HasValue)
                    properties = new ViewContext.OverrideProperties { ViewShowMode = showMode };

                presenter.BeginReload(properties);
            }
        }


        /// <summary>
        /// Same lookup as Reload, but it also needs a view and only reloads the view's cache list,
        /// not the presenter.
        /// </summary>
        public static void ReloadCacheList(DataSource dataSource)
        {
            var presenter = DomainProvider.ResolvePresenter<ReportTaskListPresenter>(dataSource);
            if (presenter != null && presenter.SimpleModel != null && presenter.SimpleModel.Outcome != null && presenter.View != null)
                presenter.View.ReloadCacheList();
        }
        #endregion

        #region Блокировка/Разблокировка NavigationView

        /// <summary>
        /// Has no effect on the web client or when there is no navigation view. It is meant to be
        /// paired with TryUnFreezeNavigationPresenter.
        /// </summary>
        private void TryFreezeNavigationPresenter()
        {
            if (SvodApplication.IsWebClient) return;

            var nView = NavigationView;
            if (nView != null) nView.Freeze();
        }

        /// <summary>
        /// Mirrors TryFreezeNavigationPresenter with the same web-client and null checks.
        /// </summary>
        private void TryUnFreezeNavigationPresenter()
        {
            if (SvodApplication.IsWebClient) return;

            var nView = NavigationView;
            if (nView != null) nView.UnFreeze();
        }

        #endregion

    }
}
