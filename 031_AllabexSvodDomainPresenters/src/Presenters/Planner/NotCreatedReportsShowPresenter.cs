/*
 * Drives the list of reports that have not been created yet. "CREATE_SAVED_FORM" looks up one row
 * and creates its report directly when the form has no attributes. For a form with attributes, the
 * values come from the planner's attribute table in a background command. If that table has none,
 * a modal attribute selection opens through NotCreatedReportsAttributesSelectPresenter, and its
 * result returns through OnValuesSelected, which creates one report per chosen attribute row.
 * "CREATE_ALL_REPORTS" builds reports by schedule in the background, then reloads the list and
 * shows an HTML protocol. Editing a record opens its saved form by link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.Collections;
using System.Text;
using System.Data;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Planner;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Planner;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.DomainModels.Planner;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Report.TaskList;
using Allabex.Svod.DomainPresenters.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Planner
{
    public class NotCreatedReportsShowPresenter : BaseDictionaryPresenterTemplate<INotCreatedReportsShowView , NotCreatedReportsShowModel>
    {

        /// <summary>
        /// Only the attribute relation gets a presenter, and every other relation returns null. The
        /// current NewReportDescription goes along as the "REPORT_FORM" additional parameter, and
        /// the selector opens in a modal frame.
        /// </summary>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            if (selectingViewArgs.RelationID == "ID_REPORT_FORM_ATTRIBUTES")
            {
                return new SelectablePresenterKey(typeof(NotCreatedReportsAttributesSelectPresenter), selectingViewArgs.RelationID,
                new BaseDictionaryIdentifier { AdditionalParams = new SerializableDictionary<string, object>{ { "REPORT_FORM", ((NewReportDescription)((SelectingViewEventBaseArgs)selectingViewArgs).Current) } } },
                new FrameContext(Allabex.Core.Views.Abstract.Frame.FrameType.Modal) { FrameInfo = new FrameInfo { Text = "Выберите атрибуты" } });
            }
            return null;
        }

        public override void OnValuesSelected(Object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            string relationID = modifyingContext.RelationID;
            // The sender is cast to the attribute presenter, so this branch relies on the
            // presenter created for this relation in GetSelectablePresenterKey. Other relations go
            // straight to the view.
            if (relationID == "ID_REPORT_FORM_ATTRIBUTES")
            {
                var presenter = (NotCreatedReportsAttributesSelectPresenter)sender;
                var newReportDescription = (NewReportDescription)modifyingContext.Current;

                // The attribute edit table is built from the selection model's outcome data for
                // the form being created.
                DataTable AttributesTable = DomainModels.Report.ReportCalculations.ReportCreationModel.GetAttributeEditTable(presenter.SimpleModel.Outcome.Data, newReportDescription.FormLink);
                if (AttributesTable != null && AttributesTable.Rows.Count > 0)
                {
                    // Rows with CHECKED = 1 each produce a report. When none are checked, the
                    // first row is used, so a non-empty table always yields at least one report.
                    // For example, 3 checked rows create 3 reports, and 0 checked rows create 1.
                    DataRow[] rows = AttributesTable.Select(string.Format("[{0}] = 1", "CHECKED"));
                    List<DataRow> dataRows = new List<DataRow>();
                    if (rows.Length > 0)
                    {
                        dataRows.AddRange(rows.ToList());
                    }
                    else dataRows.Add(AttributesTable.Rows[0]);

                    foreach (DataRow dr in dataRows)
                    {
                        var attributesDictionary = new SerializableDictionary<string>(
                            DataSetUtils.ToDictionary(dr));

                        // The same description object is reused on every pass, so the fake links
                        // and the attributes are reset before each CreateOneReport call.
                        newReportDescription.TaskLink = SvodConstants.GetFakeLink();
                        newReportDescription.SavedFormLink = SvodConstants.GetFakeLink();
                        newReportDescription.Attributes = attributesDictionary;

                        ReportTaskListPresenterTemplate<IReportTaskListView, Allabex.Svod.DomainModels.Report.TaskList.ReportTaskListModel>.CreateOneReport(presenter.DataSource, newReportDescription);
                    }
                }
                
            }
            else View.Select(sender, selectedValues, modifyingContext, SimpleModel);
        }

        /// <summary>
        /// Opening a record for edit opens its saved form by the link in the event arguments.
        /// </summary>
        public override void TryEditRecord(EditBaseDictionaryEntityArgs args)
        {
            SavedFormTasks.OpenSavedFormByLink(SimpleModel ,args.Link);
        }

        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "CREATE_SAVED_FORM":
                    {
                        // ObjectLinks[0] is the record link and ObjectLinks[1] is the database
                        // link. A database link of 0 also matches rows without one: 0 gives " AND
                        // (LINK_DATABASE = 0 OR LINK_DATABASE is null)", while 5 gives " AND
                        // LINK_DATABASE = 5".
                        int dataBaseLink = args.ObjectLinks[1];
                        var filter = (dataBaseLink == 0)
                                        ? string.Format(" AND ({0} = {1} OR {2} is null)", "LINK_DATABASE", dataBaseLink, "LINK_DATABASE")
                                        : string.Format(" AND {0} = {1}", "LINK_DATABASE", dataBaseLink);

                        var dr = (SimpleModel as NotCreatedReportsShowModel).GetRecord(
                            SimpleModel.Data,
                            args.ObjectLinks[0],
                            filter);
                        bool needAttributes = System.Convert.ToBoolean(dr["HAS_ATTRIBUTES"]);
                        var newReportDescription = new NewReportDescription(dr);

                        // The presenter's own data source is replaced by the row's database entry
                        // whenever a data-source map exists.
                        var dataSource = DataSource;
                        if (SimpleModel.DataSourcesMap != null)
                        {
                            dataSource = SimpleModel.DataSourcesMap.AllDataSources[Allabex.Core.Utils.Utils.ConvertToInt(dr["LINK_DATABASE"])];
                        }

                        if (needAttributes)
                        {
                            // Table 1 holds the planner's attribute values, matched to this row by
                            // timing, form and timing-form links.
                            var taskAttributesValues = SimpleModel.DataSet.Tables[1].Select(
                                        string.Format("[{0}] = {1} AND [{2}] = {3} AND [{4}] = {5}",
                                     new object[] 
                                    { 
                                       "LINK_TIMING", dr["LINK_TIMING"], 
                                       "LINK_FORM", dr["LINK_FORM"],
                                        "link_timing_form", dr["link_timing_form"]
                                    }));


                            // Without planner values the user has to choose attributes. The method
                            // returns here, and the report is created later in OnValuesSelected.
                            if (taskAttributesValues.Length == 0)
                            {
                                base.OnValuesSelecting(new SelectingViewEventArgs.Builder("ID_REPORT_FORM_ATTRIBUTES", newReportDescription).MultiSelect(true).DataSource(dataSource).Build());
                                return;
                            }

                            // The dictionaries are loaded from the chosen data source inside the
                            // background command. The planner rows are then turned into an
                            // attribute edit table, and after completion the report is created
                            // from newReportDescription.
                            this.BeginBackgroundCommand("Создание отчета", Core.DomainControllers.Abstract.Multithreading.BghInViewContextBuilder.FromBackgroundCommand(
                                   (BackgroundCommand)delegate(IBackgroundHandler bghandler, out object result, object[] parameters)
                                   {
                                       result = null;


                                       var dictAttributes = DomainModels.Abstract.LoadDataModel2.GetDictAttributes(bghandler, new DomainModels.Abstract.LoadDataContext2(dataSource, false));
                                       var savedFormStatuses = DomainModels.Abstract.LoadDataModel2.GetDictSavedFormStatuses(bghandler, new DomainModels.Abstract.LoadDataContext2(dataSource, false));
                                       // This temporary description only serves to receive the
                                       // AttributeEditTable from
                                       // FillSavedFormAttributesFromPlanner. The report itself is
                                       // built from newReportDescription.
                                       var newReportDescr = new Allabex.Svod.DomainModels.Report.TaskList.NewReportDescription()
                                       {
                                           AttributeEditTable = null,
                                           AttributesDictionary = new AttributesDictionary(dictAttributes),
                                           AttributesManager = null,
                                           BudgetLink = Convert.ToInt32(dr["LINK_BUDGET"]),
                                           OrganizationLink = Convert.ToInt32(dr["LINK_ORGANIZATION"]),
                                           FormLink = Convert.ToInt32(dr["LINK_FORM"]),
                                           Period = new Utils.Structures.Report.SavedForm.Period(Convert.ToByte(dr["PERIOD_TYPE"]), Convert.ToInt32(dr["PERIOD_NUMBER"]), Convert.ToInt32(dr["YEAR"])),
                                           Statuses = SavedFormStatusUtils.GetStatusesList(savedFormStatuses),
                                           TaskLink = SvodConstants.GetFakeLink(),
                                           SavedFormLink = SvodConstants.GetFakeLink()
                                       };
                                       Tasks.PlannerTasks.FillSavedFormAttributesFromPlanner(bghandler, dataSource, newReportDescr, taskAttributesValues.CopyToDataTable(), dictAttributes);

                                       // Only the first attribute row is copied. If no table comes
                                       // back, the attributes stay as the row-based constructor
                                       // set them.
                                       if (newReportDescr.AttributeEditTable != null && newReportDescr.AttributeEditTable.Rows.Count > 0)
                                       {
                                           newReportDescription.Attributes = new SerializableDictionary<string>(DataSetUtils.ToDictionary(newReportDescr.AttributeEditTable.Rows[0]));
                                       }

                                       return true;
                                   }
                               ).OnCompleted((object s, CompleteState e) => ReportTaskListPresenterTemplate<IReportTaskListView, ReportTaskListModel>.CreateOneReport(dataSource, newReportDescription))
                                 .OnFailed((s3, e3) => DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при создании отчета", e3)));
                        }
                        else
                        {
                            // Forms without attributes are created at once, outside any background
                            // command.
                            ReportTaskListPresenterTemplate<IReportTaskListView, ReportTaskListModel>.CreateOneReport(dataSource, newReportDescription);
                        }
                    }
                    break;
                case "CREATE_ALL_REPORTS":

                    // The label becomes the title of the background command.
                    string bhInfo = string.Empty;
                    if (args.OperationCode == "CREATE_ALL_REPORTS")
                        bhInfo = "Создание отчетов";

                    // The schedule-based creation gets all object links, and its result is kept as
                    // the command result.
                    this.BeginBackgroundCommand(bhInfo, 
                        Core.DomainControllers.Abstract.Multithreading.BghInViewContextBuilder.FromBackgroundCommand((IBackgroundHandler bghandler2, out object result2, object[] parameters2) =>
                        {
                            result2 = null;
                            switch (args.OperationCode)
                            {
                                case "CREATE_ALL_REPORTS":
                                    result2 = SimpleModel.CreateReportsBySchedule(bghandler2, args.ObjectLinks);
                                    break;
                            }
                            return true;
                        }).OnCompleted((sender3, e3) =>
                        {
                            // On completion the list is reloaded. The handler's Result is shown as
                            // an HTML protocol only when it is a StringBuilder.
                            switch (args.OperationCode)
                            {
                                case "CREATE_ALL_REPORTS":
                                    BeginReload();
                                    StringBuilder html = ((IBackgroundHandler)sender3).Result as StringBuilder;
                                    if (html != null)
                                        View.ShowHtmlProtocol(html.ToString());
                                    break;
                            }
                        }).OnFailed((s4, e4) => DomainModels.Tasks.Tasks.SaveAndShowSvodError(e4.Message, e4)));
                               
                    break;

                default:
                    break;
            }
        }
    }
}
