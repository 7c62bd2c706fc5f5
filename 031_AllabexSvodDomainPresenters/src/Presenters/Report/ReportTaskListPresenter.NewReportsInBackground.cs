/*
 * Runs two report operations of the task-list presenter on the background worker service taken
 * from HandlersProvider, and does nothing when that service is absent. OnOpenNewReport fills the
 * budget and organization fields of a NewReportDescription on the worker. When that work finishes,
 * it hands the filled description and the presenter's DataSource to the two-argument
 * OnOpenNewReport. CreateAndSaveReports walks the selected task rows and finds each row's form
 * through the new-task presenter. For each form it builds and saves ReportModel2 instances: one
 * per checked attribute row, or a single one when the form has no attribute table.
 */
using System;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.DomainModels;
using Allabex.Core.Multithreading;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Report.SavedForm;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.MetaData;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.TaskList;
using Allabex.Svod.DomainPresenters.Presenters.Report.SavedForm;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.Events.Report;
using Allabex.Svod.Views.UI.Report;


namespace Allabex.Svod.DomainPresenters.Presenters.Report
{
    /// <summary>
    /// Представитель к модели <see cref="ReportTaskListModel"/> и виду <see cref="IReportTaskListView"/>
    /// </summary>
    public partial class ReportTaskListPresenter : BaseSvodSimplePresenter<IReportTaskListView, ReportTaskListModel>
    {
        /// <summary>
        /// Открывает отчет
        /// </summary>
        /// <param name="args"></param>
        public void OnOpenNewReport(NewReportDescription args)
        {
            // Without the background service neither the lookups nor the opening happen; the
            // method returns silently.
            IBackgroundWorkerService2 service = HandlersProvider.BgService;
            if (service == null)
                return;
            // The first delegate runs on the worker and changes args in place. The second
            // delegate, the completion callback, then passes that same args object to
            // OnOpenNewReport(DataSource, args), so the opener sees every field set here.
            service.AddBackgroundHandler((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // When no budget row is found, the budget code, name and type fields of args
                    // stay as the caller set them.
                    DataRow budgetDescription = LoadDataModel.GetBudgetDescription(this.DataSource, args.BudgetLink);                    
                    if (budgetDescription != null)
                    {
                        // A DBNull CODE or NAME becomes an empty string through ToString, not
                        // null.
                        args.BudgetCode = budgetDescription["CODE"].ToString();
                        args.BudgetName = budgetDescription["NAME"].ToString();
                        // A DBNull or empty LINK_BUDGET_TYPE gives a null type link. Any other
                        // value is unboxed straight to int, so the column must hold an int there.
                        args.BudgetTypeLink = Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(budgetDescription["LINK_BUDGET_TYPE"])
                                                   ? (int?)null
                                                   : (int)budgetDescription["LINK_BUDGET_TYPE"];
                    }
                    //Заранее вычитываем организацию, чтобы не парить пользователя необходимостью выбирать организацию на закрытом уровне (это может быть часто используемый кейс)
                    DataRow dr = LoadDataModel.GetOrganizationDescription(this.DataSource, args.OrganizationLink, DateUtils.GetPeriodEnd((int)args.PeriodType, args.PeriodNumber, args.Year), new LoadDataContext(false));
                    // dr comes from a lookup dated at the end of the report period, which
                    // GetPeriodEnd derives from PeriodType, PeriodNumber and Year. A null row
                    // means that lookup found nothing for the organization link.
                    if (dr != null)
                    {
                        args.OrganizationCode = dr["CODE"].ToString();
                        args.OrganizationName = dr["NAME"].ToString();
                        args.OrganizationNameShort = dr["NAME_SHORT"].ToString();
                    }
                    else
                    {
                        // если самостоятельно не получилось вычитать организацию, пробуем сделать это через BudgetHierarchy
                        var descr = new BudgetHierarchyModel.ClosedOrganizationDescription(args.OrganizationLink, this.DataSource, bgHandler, new LoadDataContext(false));                        
                        // The fallback passes bgHandler into ClosedOrganizationDescription and
                        // copies its three values unconditionally, so they overwrite the args
                        // fields whatever they are.
                        args.OrganizationCode = descr.OrganizationCode;
                        args.OrganizationName = descr.OrganizationName;
                        args.OrganizationNameShort = descr.OrganizationNameShort;
                    }
                    // The handler returns true whether or not either lookup found a row.
                    return true;
                },
                (s2, e2) => OnOpenNewReport(this.DataSource, args));
        }
        /// <summary>
        /// Создает и сохраняет новые отчеты из выбранных
        /// </summary>
        /// <param name="selectedValues"></param>
        /// <param name="newTaskPresenter"></param>
        /// <param name="newTaskModel"></param>
        /// <param name="newTaskIdentifier"></param>
        public void CreateAndSaveReports(DictionaryList selectedValues, ReportNewTaskPresenter newTaskPresenter, ReportNewTaskModel newTaskModel, ReportNewTaskIdentifier newTaskIdentifier)
        {

            // As in OnOpenNewReport, a missing background service means no reports are created.
            IBackgroundWorkerService2 service = HandlersProvider.BgService;
            if (service == null)
                return;
            // All creation and saving happens inside this worker delegate. The completion callback
            // below is empty, so this method refreshes nothing and reports nothing back once the
            // saves end.
            service.AddBackgroundHandler(delegate(IBackgroundHandler bgHandler, out object result, object[] arr)
                                             {
                                                 result = null;
                                                 // Each item of selectedValues is cast to
                                                 // SerializableDictionary<String>, and its LINK_FORM
                                                 // entry is unboxed as int. An item of another type
                                                 // makes the foreach cast throw.
                                                 foreach (SerializableDictionary<String> taskData in selectedValues)
                                                 {
                                                     int linkForm = (int)taskData["LINK_FORM"];
                                                     // A selected form for which GetFormRow returns no
                                                     // row is skipped without creating anything.
                                                     DataRow r = this.GetFormRow(newTaskPresenter, linkForm);

                                                     if (r != null)
                                                     {
                                                         // Both fake links are drawn once per form, so every
                                                         // report created in the loop below for this form
                                                         // shares the same task link and saved-form link.
                                                         int taskLink = SvodConstants.GetFakeLink();
                                                         int savedFormLink = SvodConstants.GetFakeLink();
                                                         byte formPeriodType = Convert.ToByte(r["PERIOD_TYPE"]);
                                                         int year = newTaskIdentifier.Year;
                                                         // DateUtils.GetPeriodType combines the form's own
                                                         // PERIOD_TYPE with the requested period type to give
                                                         // the period type stored on each task.
                                                         byte periodType = DateUtils.GetPeriodType(formPeriodType, newTaskIdentifier.PeriodType);
                                                         // The period types are compared as bit flags. With
                                                         // formPeriodType 4 and requested type 6, 4 & 6 = 4 >
                                                         // 0, so the requested PeriodNumber is used directly,
                                                         // or 1 when it is null. With formPeriodType 4 and
                                                         // requested type 2, 4 & 2 = 0, so
                                                         // GetCorrectPeriodNumber converts the number
                                                         // instead.
                                                         int periodNumber = ((formPeriodType & newTaskIdentifier.PeriodType) > 0)
                                                             ? newTaskIdentifier.PeriodNumber ?? 1
                                                             : DateUtils.GetCorrectPeriodNumber(formPeriodType, newTaskIdentifier.PeriodType,
                                                                                                newTaskIdentifier.PeriodNumber);
                                                         int budgetLink = newTaskIdentifier.BudgetLink;
                                                         int orgLink = newTaskIdentifier.OrganizationLink;
                                                         // attrCount stays null when the new-task model has
                                                         // no attribute table for this form, and the loop
                                                         // then makes exactly one report. A table with zero
                                                         // rows gives zero, so no report is created for that
                                                         // form.
                                                         int? attrCount = null;
                                                         DataTable attrTable = newTaskModel.GetAttributeEditTable(linkForm);
                                                         if (attrTable != null)
                                                         {
                                                             attrCount = attrTable.Rows.Count;
                                                         }
                                                         // The attribute dictionary is reloaded and rebuilt
                                                         // for every selected form that has a row. The same
                                                         // dictionary instance is then attached to every
                                                         // model made for that form.
                                                         DataTable attrDescriptionTable = LoadDataModel.GetAttributesDictionary(this.DataSource, new LoadDataContext(false));
                                                         SerializableDictionary<int, AttributeDescription> attrDict = AttributeUtils.GetAttributesDictionary(attrDescriptionTable);
                                                         // создаются отчеты в количестве, определяемом числом атрибутов в выбранной форме
                                                         //по-умолчанию равно 1 (он же пустой) 
                                                         for (int i = 0; i < attrCount.GetValueOrDefault(1); i++)
                                                         {
                                                             var identifier = new ReportIdentifier2()
                                                                                  {
                                                                                      FormLink = linkForm,
                                                                                      SavedFormLink = savedFormLink,
                                                                                      TaskLink = taskLink
                                                                                  };

                                                             // A fresh ReportModel2 is resolved on each
                                                             // iteration, so each report is saved through its own
                                                             // model.
                                                             var model = this.SimpleModel.ResolveSimpleModel<ReportModel2>();
                                                             model.ReportTask = new ReportTask()
                                                             {
                                                                 TaskLink = taskLink,
                                                                 Year = year,
                                                                 BudgetLink = budgetLink,
                                                                 OrganizationLink = orgLink,
                                                                 FormLink = linkForm,
                                                                 SavedFormLink = null,
                                                                 PeriodNumber = periodNumber,
                                                                 PeriodType = periodType
                                                             };

                                                             model.AttributesDictionary = attrDict;
                                                             // The new saved form links back to the task through
                                                             // taskLink and takes its status from
                                                             // GetDefaultSavedFormStatusLink over the presenter
                                                             // model's Statuses.
                                                             model.SavedForm = new Allabex.Svod.DomainObjects.MetaData.SavedForm
                                                                                   {
                                                                                       LinkSavedForm = savedFormLink,
                                                                                       LinkTask = taskLink,
                                                                                       SavedFormStatusLink =
                                                                                           SavedFormStatusUtils.
                                                                                           GetDefaultSavedFormStatusLink(
                                                                                               this.SimpleModel.Statuses)
                                                                                   };

                                                             model.OutcomeIdentifier = identifier;

                                                             // When the form has an attribute table, the loop
                                                             // bound equals its row count, so iteration i
                                                             // corresponds to row i. The else branch therefore
                                                             // runs only in the single iteration made when there
                                                             // is no table.
                                                             if (attrTable != null && i < attrTable.Rows.Count)
                                                             {
                                                                 // атрибут лежит в таблице сотрудника и отмечен, из таблицы получаем связку для текущего отчета
                                                                 DataRow attrRow = attrTable.Rows[i];
                                                                 // A null CHECKED value counts as unchecked;
                                                                 // unchecked rows produce no report.
                                                                 var isChecked = attrRow.Field<bool?>("CHECKED") ?? false;
                                                                 // Only a checked attribute row leads to a save, so a
                                                                 // form whose attribute rows are all unchecked
                                                                 // produces no report.
                                                                 if (isChecked)
                                                                 {
                                                                     // Clone copies only the schema, so the model's table
                                                                     // holds just this one imported row and each saved
                                                                     // report is tied to a single attribute.
                                                                     model.AttributeEditTable = attrTable.Clone();
                                                                     model.AttributeEditTable.ImportRow(attrRow);
                                                                     model.AttributeEditTable.AcceptChanges();
                                                                     //делаем так, чтобы сохранялась только одна строка  
                                                                     if (model.AttributeEditTable != null && model.AttributeEditTable.Rows.Count > 0)
                                                                     {
                                                                         // ImportRow keeps the source row's state.
                                                                         // AcceptChanges resets it to Unchanged, which
                                                                         // SetModified requires, and SetModified then marks
                                                                         // the lone row as Modified so it counts as a changed
                                                                         // row.
                                                                         model.AttributeEditTable.Rows[0].SetModified();
                                                                     }
                                                                     model.Save();
                                                                 }
                                                             }
                                                             else
                                                             {
                                                                 // Without an attribute table, the single report is
                                                                 // saved with no AttributeEditTable assigned by this
                                                                 // code.
                                                                 model.Save();
                                                             }

                                                         }

                                                     }
                                                 }

                                                 // Reaching here means every selected form was
                                                 // processed; result stays null.
                                                 return true;
                                             },
                                      (s2, e2) =>
                                          {
                                          });            
        }
    }
}
