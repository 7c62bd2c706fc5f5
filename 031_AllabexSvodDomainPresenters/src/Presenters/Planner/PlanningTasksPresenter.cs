/*
 * Handles actions on the planning task list. "OPEN_SAVED_FORM" takes the row it is given or finds
 * it by close code, then picks the data source from the row's database link. It opens the existing
 * saved form, or creates a new one from the row and its timing attribute rows. "CALENDAR" opens
 * the calendar, "FILTER" adds or removes an "ISTATUS = 0" condition on the default view, and any
 * other code goes to the base presenter.
 */
using System;
using System.Linq;
using Allabex.Core.Collections;
using System.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainObjects;
using Allabex.Core.Identifiers;
using Allabex.Svod.Views.UI;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Planner;
using Allabex.Core.Data;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Planner;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.DomainModels.Tasks;
using Allabex.Svod.DomainModels.Utils;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Planner;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures.Dictionary;
using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;

namespace Allabex.Svod.DomainPresenters.Presenters.Planner
{
    public class PlanningTasksPresenter : 
        BaseDictionaryPresenterTemplate<IPlanningTasksView, PlanningTasksModel>
    {
        public override void BackgroundOperation(ObjectGroupOperationEventArgs args)
        {
            switch (args.OperationCode)
            {
                case "OPEN_SAVED_FORM":
                    // A DataRow passed in the arguments takes priority. Otherwise the row is found
                    // where the model's close-code column equals the passed close code, and the
                    // first match is used.
                    DataRow dr = args.GetAdditional("DataRow", null as DataRow);
                    if (dr == null)
                    {
                        string closeCode = args.GetAdditional("CloseCode", "");
                        dr = SimpleModel.Data.Select(string.Format("{0} = {1}", SimpleModel.CloseCode, closeCode)).FirstOrDefault();
                    }
                    if (dr != null)
                    {
                        object linkSavedForm = dr["LINK_SAVED_FORM"];
                        object linkDataBase = dr["LINK_DATABASE"];
                        DataSource dataSource = DataSource;
                        // A null or DBNull database link keeps the presenter's own data source.
                        // Otherwise the external source with that link is used.
                        if (linkDataBase != null && linkDataBase != DBNull.Value)
                            dataSource = SimpleModel.DataSourcesMap.ExternalDataSources[Convert.ToInt32(linkDataBase)];
                        // A row that already has a saved-form link opens that form, and a row
                        // without one creates a new form.
                        if (linkSavedForm != null && linkSavedForm != DBNull.Value)
                            OpenSF(dataSource, dr);
                        else NewSF(dataSource, dr);
                    }
                    break;

                case "CALENDAR":
                    DomainProvider.ResolvePresenter<CalendarPresenter>().BeginOpen(new CalendarViewState());
                    break;

                case "FILTER":
                    // Column 1 adds the condition and any other column removes it. For example, "A
                    // = 1" becomes "(A = 1) AND ISTATUS = 0", and removing the condition turns
                    // that back into "(A = 1)". A filter that already contains the condition is
                    // left unchanged.
                    int column = args.ObjectLinks[0];
                    string filterText = SimpleModel.Data.DefaultView.RowFilter;
                    if (column == 1)
                        filterText = string.IsNullOrEmpty(filterText) ? "ISTATUS = 0" : filterText.Contains("ISTATUS = 0") ? filterText : string.Format("({0}) AND ISTATUS = 0", filterText);
                    else filterText =
                    filterText.Replace(" AND ISTATUS = 0", "").Replace("ISTATUS = 0", "");
                    SimpleModel.Data.DefaultView.RowFilter = filterText;

                    break;

                default:
                    base.BackgroundOperation(args);
                    break;
            }
        }

        /// <summary>
        /// Opens an existing saved form from its link and form code in the chosen data source.
        /// </summary>
        private void OpenSF(DataSource dataSource, DataRow dr)
        {
            var linkSavedForm = Convert.ToInt32(dr["LINK_SAVED_FORM"]);
            var formCode = dr["FORM_CODE"].ToString();

            SavedFormTasks.OpenSavedForm(new SavedFormOpenInfo { SavedFormLink = linkSavedForm, DataSource = dataSource, FormCode = formCode });
        }

        /// <summary>
        /// Builds the open information for a new saved form from the planner row, with fake
        /// saved-form and task links. Only the matching timing rows are then passed on as a
        /// one-table DataSet.
        /// </summary>
        private void NewSF(DataSource dataSource, DataRow dr)
        {
            var linkBudget = Convert.ToInt32(dr["LINK_BUDGET"]);
            var linkOrg = Convert.ToInt32(dr["LINK_ORGANIZATION"]);
            var linkForm = Convert.ToInt32(dr["LINK_FORM"]);
            var linkGuid = dr["GUID"].ToString();
            var periodType = Convert.ToByte(dr["PERIOD_TYPE"]);
            var periodNumber = Convert.ToInt32(dr["PERIOD_NUMBER"]);
            var periodYear = Convert.ToInt32(dr["YEAR"]);
            var startDate = Convert.ToDateTime(dr["BEGIN_DATE"]);
            var formCode = dr["FORM_CODE"].ToString();
            var timingFormLink = Convert.ToInt32(dr["LINK_TIMING_FORM"]);

            object dataBaseLink = dr["LINK_DATABASE"];

            var savedFormOpenInfo = new SavedFormOpenInfo
            {
                SavedFormLink = SvodConstants.GetFakeLink(),
                TaskLink = SvodConstants.GetFakeLink(),
                DataSource = dataSource,
                FormCode = formCode,
                FormLink = linkForm,
                FormId = linkGuid,
                FormBeginDate = startDate,
                OrganizationLink = linkOrg,
                BudgetLink = linkBudget,
                PeriodNumber = periodNumber,
                PeriodType = periodType,
                PeriodYear = periodYear
            };

            var dt = SimpleModel.DataSet.Tables[1];
            var ds = new DataSet();
            // Clone copies only the schema, and ImportRow copies rows that belong to the source
            // table into the new one.
            ds.Tables.Add(dt.Clone());

            // The database filter mirrors the data-source choice in BackgroundOperation: a real
            // link matches exactly, and a missing link matches rows where LINK_DATABASE IS NULL.
            var drs = dataBaseLink != null && dataBaseLink != DBNull.Value ? dt.Select(string.Format("LINK_TIMING_FORM={0} AND LINK_DATABASE={1}", 
                timingFormLink, dataBaseLink)) : dt.Select(string.Format("LINK_TIMING_FORM={0} AND LINK_DATABASE IS NULL", 
                timingFormLink));

            foreach (var dataRow in drs)
                ds.Tables[0].ImportRow(dataRow);

            SavedFormTasks.CreateSavedFormByTiming(null, savedFormOpenInfo, ds);
        }
    }


    

}
