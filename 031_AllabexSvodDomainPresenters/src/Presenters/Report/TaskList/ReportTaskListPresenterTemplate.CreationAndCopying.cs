/*
 * Drives the report task list's commands for creating, copying, hiding and showing saved forms and
 * for opening them in the Excel client. The instance commands run their work through
 * BeginBackgroundCommand, built with BghInViewContextBuilder: a background step calls SimpleModel,
 * OnCompleted continues once it finishes, and OnFailed passes the exception to
 * Tasks.SaveAndShowSvodError with a command-specific message. The copy and Excel commands first
 * drop rows whose SavedFormLink is not positive. They then let SimpleModel.FillSavedForms fill the
 * remaining SavedFormOpenInfo objects, and only after that test their IsRead and IsWrite flags.
 * Creation reads the chosen form, organization, budget and period from a ReportCreationPresenter's
 * model and from DictionaryList entries. It ends either in SavedFormTasks.OpenSavedFormInternal or
 * in a protocol table raised through the model.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    using Tasks = Allabex.Svod.DomainModels.Tasks.Tasks;
    using Allabex.Core.Collections;
    using Allabex.Core.Data;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.Identifiers;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Plugins;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Abstract.ViewContext;
    using Allabex.Core.Views.Events;
    using Allabex.FileArchive.DomainModels;
    using Allabex.Meta.DomainObjects;
    using Allabex.Svod.DomainModels.Utils;
    using Allabex.Svod.DomainModels.Report.TaskList;
    using Allabex.Svod.DomainModels.Tasks;
    using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
    using Allabex.Svod.Utils.Constants;
    using Allabex.Svod.Utils.Enums;
    using Allabex.Svod.Utils.Structures.Report.SavedForm;
    using Allabex.Svod.Utils.Types;
    using Allabex.Svod.Utils.Utils;
    using Allabex.Svod.Views.UI.Report.TaskList;
    using Allabex.WinCrypto;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Security;
    using System.Text;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.Views.ViewStates;
    using Allabex.Svod.DomainModels.Report.ReportCalculations;
    using Allabex.Svod.DomainPresenters.Tasks;
    using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
    using Allabex.Svod.Utils.Structures;
    using Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations;

    public partial class ReportTaskListPresenterTemplate<TView, TModel> : BaseDictionaryPresenterTemplate<TView, TModel>
                                                      where TView : IReportTaskListView
                                                      where TModel : IReportTaskListModel
    {
        /// <summary>
        /// Builds one DocumentLink per row checked in the view, from the string form of that row's
        /// LINK_SAVED_FORM value; with no checked rows the list is empty.
        /// </summary>
        public List<DocumentLink> GetCheckedLinks()
        {
            return View.GetCheckedRows().Select(r => new DocumentLink(r[SvodEntityUtils.LINK_SAVED_FORM].ToString())).ToList();
        }

        public DocumentLink GetActiveLink()
        {
            // The saved form link of SimpleModel.BpmsReportIdentifier is formatted with the
            // invariant culture, so the text does not depend on the current culture.
            return new DocumentLink(SimpleModel.BpmsReportIdentifier.SavedFormLink.ToString(CultureInfo.InvariantCulture));
        }

        public IOutcomeIdentifier GetOutcomeIdentifier()
        {
            // Returns the same identifier object that GetActiveLink reads its link from.
            return SimpleModel.BpmsReportIdentifier;
        }

        /// <summary>
        /// Casts each SavedFormCheckKSInfo to SavedFormOpenInfo and reuses the SavedFormOpenInfo
        /// overload, so both list types end up in the overload that takes a list of objects.
        /// </summary>
        public void UpdateListFromServer(List<SavedFormCheckKSInfo> savedForms)
        {
            UpdateListFromServer(savedForms.Select(sf => (SavedFormOpenInfo) sf).ToList());
        }

        /// <summary>
        /// A List&lt;SavedFormOpenInfo&gt; cannot be passed where a List&lt;object&gt; is expected,
        /// because List&lt;T&gt; is not covariant, so the items are copied one by one, in the same
        /// order, into a new list.
        /// </summary>
        public void UpdateListFromServer(List<SavedFormOpenInfo> savedForms)
        {
            var savedFormsToFill = new List<object>();
            savedForms.ForEach(savedFormsToFill.Add);
            UpdateListFromServer(savedFormsToFill);
        }

        /// <summary>
        /// Asks the model to hide the checked rows in the background; GetCheckedRows is called
        /// inside the background delegate, so it reads the selection when the delegate runs, not
        /// when this method is entered.
        /// </summary>
        private void HideNotCreatedSavedForms()
        {
            BeginBackgroundCommand("Скрытие отчетов...",
                                   BghInViewContextBuilder.FromBackgroundCommand(s => SimpleModel.HideNotCreatedSavedForms(View.GetCheckedRows())).
                                        OnCompleted((s2, e2) =>
                                                        {
                                                            // After a successful hide the model raises its
                                                            // filled event first, and only then is the list
                                                            // refilled from what the model holds in
                                                            // LastSavedFormsFilled.
                                                            SimpleModel.RaiseSavedFormsFilled();
                                                            UpdateListFromServer(SimpleModel.LastSavedFormsFilled);
                                                        }).
                                        OnFailed(
                                            (s3, e3) =>
                                            Tasks.SaveAndShowSvodError("Ошибка при скрытии отчетов", e3)));
        }

        /// <summary>
        /// Mirrors HideNotCreatedSavedForms: the checked rows go to ShowNotCreatedSavedForms in the
        /// background, and on success the same raise-then-refill sequence runs; only the progress
        /// and error texts differ.
        /// </summary>
        private void ShowNotCreatedSavedForms()
        {
            BeginBackgroundCommand("Получение отчетов...",
                                   BghInViewContextBuilder.FromBackgroundCommand(
                                       s => SimpleModel.ShowNotCreatedSavedForms(View.GetCheckedRows())).
                                        OnCompleted((s2, e2) =>
                                                        {
                                                            SimpleModel.RaiseSavedFormsFilled();
                                                            UpdateListFromServer(SimpleModel.LastSavedFormsFilled);
                                                        }).
                                        OnFailed(
                                            (s3, e3) =>
                                            Tasks.SaveAndShowSvodError("Ошибка при получении отчетов", e3)));
        }

        /// <summary>
        /// Creates a single new report from the first selected entry only; any further entries in
        /// selectedValues are not read. The form row is looked up by reportFormLink, and when
        /// GetFormRow returns null the method ends without creating anything and without a message.
        /// </summary>
        private void CreateOneReport(ReportCreationPresenter creationPresenter, DictionaryList selectedValues)
        {
            // Данные для создания отчета
            var creationModel = creationPresenter.SimpleModel;
            var creationIdentifier = creationModel.Identifier;

            var valuesRow = selectedValues.First();
            // BUDGET_ORG holds a KeyPair<int, int> whose Key1 is used as the budget link and Key2
            // as the organization link; the cast throws if the entry holds any other type.
            var budgetLink = Convert.ToInt32(((KeyPair<int, int>)valuesRow["BUDGET_ORG"]).Key1);
            var organizationLink = Convert.ToInt32(((KeyPair<int, int>)valuesRow["BUDGET_ORG"]).Key2);

            // The form link used for the form lookup, the attribute table and the view state is
            // read under the T90DICREPORTFORMS key, while the identifier's FormLink below is read
            // under the T10MAINSAVEDFORMS key of the same entry.
            var reportFormLink = Convert.ToInt32(selectedValues[0][SvodFieldNames.T90DICREPORTFORMS.LINK_FORM]);
            var formData = creationModel.GetFormRow(reportFormLink);
            if (formData != null)
            {
                var formCode = formData[SvodFieldNames.T90DICREPORTFORMS.CODE].ToString();
                // PERIOD_TYPE is used as a byte bit mask of the form's period types; the report's
                // period type is derived from it and the creation period's type by
                // DateUtils.GetPeriodType.
                var dayPeriodType = Convert.ToByte(formData[SvodFieldNames.T90DICREPORTFORMS.PERIOD_TYPE]);
                var formBeginDate = Convert.ToDateTime(formData[SvodFieldNames.T90DICREPORTFORMS.BEGIN_DATE]);
                var reportPeriodType = DateUtils.GetPeriodType(dayPeriodType, Convert.ToByte(creationIdentifier.Period.SafeType));
                // When the form's period bits overlap the creation period's type, the creation
                // period number is kept as is; otherwise the number comes from
                // DateUtils.GetCorrectPeriodNumber, given the form bits, the creation type and the
                // creation number.
                var reportPeriodNumber = (dayPeriodType & creationIdentifier.Period.SafeType) > 0
                                             ? creationIdentifier.Period.SafeNumber
                                             : DateUtils.GetCorrectPeriodNumber(
                                                 dayPeriodType,
                                                 Convert.ToByte(creationIdentifier.Period.SafeType),
                                                 creationIdentifier.Period.SafeNumber);

                // SavedFormLink and TaskLink both come from SvodConstants.GetFakeLink(), CopyLink
                // is null and the form is not exclusive. With CreateSavedFormsInDayPeriod set, the
                // period is today's day of the year in the creation year, so on 1 February the
                // number is 32; otherwise it is the derived type and number in that year.
                var reportIdentifier = new ReportIdentifier
                                           {
                                               SavedFormLink = SvodConstants.GetFakeLink(),
                                               TaskLink = SvodConstants.GetFakeLink(),
                                               FormLink = Convert.ToInt32(selectedValues[0][SvodFieldNames.T10MAINSAVEDFORMS.LINK_FORM]),
                                               CopyLink = null,
                                               IsExclusive = false,
                                               Period = SimpleModel.Settings.CreateSavedFormsInDayPeriod ?
                                                                new Period(PeriodTypes.Day, DateTime.Today.DayOfYear, creationIdentifier.Period.Year) :
                                                                new Period(reportPeriodType, reportPeriodNumber, creationIdentifier.Period.Year),
                                               BudgetLink = budgetLink,
                                               OrganizationLink = organizationLink,
                                           };

                // The liquidation flag is true only when the form table has a LIQUIDATION column
                // and its value equals the boxed int 1; a form table without that column counts as
                // not liquidation.
                var isLiquidation = formData.Table.Columns.Contains(SvodFieldNames.T90DICREPORTFORMS.LIQUIDATION) && formData[SvodFieldNames.T90DICREPORTFORMS.LIQUIDATION].Equals(1);
                var isOneOrg = creationIdentifier.BudgetLink == budgetLink && creationIdentifier.OrganizationLink == organizationLink;
                // The derived period is replaced by the creation period itself only for a
                // liquidation form, when the selected budget and organization equal those of the
                // creation identifier, and when that period is set and not AllPeriods.
                if (isLiquidation && isOneOrg && creationIdentifier.Period != null && !creationIdentifier.Period.AllPeriods)
                {
                    // Для ликвидационного бюджета период принятия решения должен соответствовать периоду отчета
                    reportIdentifier.Period = creationIdentifier.Period;
                }

                // The new report opens as a tab titled with the form code.
                var viewContext = new FrameContext
                                      {
                                          FrameInfo = { Text = string.Format("Форма: {0}", formCode) },
                                          ViewShowMode = Allabex.Core.Views.Abstract.ViewContext.ViewShowMode.AsTab
                                      };
                
                var attributeTable = creationModel.GetAttributeEditTable(reportFormLink);
                // PeriodType and PeriodNumber are taken from reportIdentifier.Period after the
                // liquidation override, so the view state and the identifier agree; Year always
                // comes from the creation period.
                var viewState = new ReportViewState()
                                    {
                                        TableLink = null,
                                        BudgetHierarchyLink = null,
                                        SvodType = ReportSvodType.NotPossible,
                                        BudgetLink = budgetLink,
                                        OrganizationLink = organizationLink,
                                        PeriodType = reportIdentifier.Period.SafeType,
                                        PeriodNumber = reportIdentifier.Period.SafeNumber,
                                        Year = creationIdentifier.Period.Year,
                                        FormLink = reportFormLink,
                                        FormCode = formCode,
                                        FormBeginDate = formBeginDate
                                    };
                
                // Attributes are filled only when the form has a non-empty attribute edit table.
                // The first row with CHECKED = 1 is chosen, falling back to the first row. If the
                // model reports a single visible row, the first row of VisibleAttributeRows for
                // this form's attribute table name is used instead.
                if (attributeTable != null && attributeTable.Rows.Count > 0)
                {
                    var foundedRows = attributeTable.Select("CHECKED = 1");
                    var oneRow = foundedRows.Length != 0 ? foundedRows[0] : attributeTable.Rows[0];
                    if (creationModel.IsOneRowVisible(reportFormLink))
                    {
                        oneRow = creationModel.VisibleAttributeRows[ReportAttributesManager.GetAttributeTableName(reportFormLink)][0];
                    }

                    // The chosen row's values are turned into a dictionary and wrapped in a
                    // SerializableDictionary for the view state.
                    viewState.Attributes = new SerializableDictionary<string>(oneRow.ToDictionary());
                }
                
                // InputModeCreate is set on every path, with or without attributes.
                viewState.InputModeCreate = true;
                
                // The model creates the saved form in the background, and it is opened only after
                // that succeeds; the same identifier, frame context and view state go to both
                // calls. On failure the error is shown and nothing is opened.
                BeginBackgroundCommand(
                    "Новый отчет...",
                    BghInViewContextBuilder.FromBackgroundCommand(
                        s => SimpleModel.CreateSavedForm(reportIdentifier, viewContext, viewState)).
                         OnCompleted(
                             (s2, e2) => SavedFormTasks.OpenSavedFormInternal(
                                SimpleModel.DataSource, reportIdentifier,
                                viewContext, viewState)).
                         OnFailed(
                             (s3, e3) => Tasks.SaveAndShowSvodError("Ошибка при создании отчета", e3)));                
            }
        }

        /// <summary>
        /// Opens a report described entirely by NewReportDescription. No form lookup, period
        /// derivation or attribute choice is done, and SavedFormTasks.OpenSavedFormInternal is
        /// called directly, without a background command or a model call.
        /// </summary>
        public static void CreateOneReport(DataSource dataSource, NewReportDescription args)
        {
            // The links, the copy source, the exclusive flag and the period type, number and year
            // are taken from args unchanged.
            var reportIdentifier = new ReportIdentifier
            {
                SavedFormLink = args.SavedFormLink,
                TaskLink = args.TaskLink,
                FormLink = args.FormLink,
                CopyLink = args.LinkCopyFrom,
                IsExclusive = args.Exclusive,
                Period = new Period(args.PeriodType, args.PeriodNumber, args.Year),
                BudgetLink = args.BudgetLink,
                OrganizationLink = args.OrganizationLink,
            };

            var viewContext = new FrameContext
            {
                FrameInfo = { Text = "Форма: " + args.FormCode },
                ViewShowMode = Allabex.Core.Views.Abstract.ViewContext.ViewShowMode.AsTab
            };

            // Besides the links, this view state carries the budget and organization codes and
            // names and the attributes from args, which the instance CreateOneReport leaves unset.
            var viewState = new ReportViewState
            {
                TableLink = args.TableLink,
                BudgetHierarchyLink = args.BudgetHierarchyLink,
                SvodType = args.SvodType,
                BudgetLink = args.BudgetLink,
                BudgetTypeLink = args.BudgetTypeLink,
                BudgetCode = args.BudgetCode,
                BudgetName = args.BudgetName,
                OrganizationLink = args.OrganizationLink,
                OrganizationCode = args.OrganizationCode,
                OrganizationName = args.OrganizationName,
                OrganizationNameShort = args.OrganizationNameShort,
                PeriodType = args.PeriodType,
                PeriodNumber = args.PeriodNumber,
                Year = args.Year,
                FormLink = args.FormLink,
                FormCode = args.FormCode,
                Attributes = args.Attributes
            };

            SavedFormTasks.OpenSavedFormInternal(dataSource, reportIdentifier, viewContext, viewState);
        }

        /// <summary>
        /// Creates saved forms for every selected entry in one background command. The callback
        /// given to ProcessMainSavedFormRows adds one protocol row each time it is invoked.
        /// </summary>
        private void CreateFewReports(ReportCreationPresenter creationPresenter, DictionaryList selectedValues)
        {
            var creationModel = creationPresenter.SimpleModel;
            var creationIdentifier = creationModel.Identifier;
            
            // All protocol columns are strings, in the order that AddRow fills them;
            // link_saved_form is the column the cell writer turns into a link.
            var protocol = new DataTable();
            protocol.AddColumn("form_code", typeof(string));
            protocol.AddColumn("period", typeof(string));
            protocol.AddColumn("organization", typeof(string));
            protocol.AddColumn("budget", typeof(string));
            protocol.AddColumn("attribute_label", typeof(string));
            protocol.AddColumn("link_saved_form", typeof(string));
            protocol.AddColumn("result", typeof(string));

            BeginBackgroundCommand(
                "Создание отчетов...",
                BghInViewContextBuilder.FromBackgroundCommand(
                    s =>
                    {
                        // Maps each new saved form row to its attribute row index, and the keys
                        // are what get processed. Dictionary.Add throws if CreateSavedFormRow
                        // returns the same row object twice.
                        var processingSavedForms = new Dictionary<MainSavedFormsRow, int>();

                        foreach (var d in selectedValues)
                        {
                            // Each entry carries its own period, form, budget and organization, so
                            // entries can differ in all four; the period value must be a Period
                            // object.
                            var period = (Period)d[ReportTaskList.CollectionDictionaryListKeys.BUSINESS_PERIOD];
                            var reportFormLink = Convert.ToInt32(d[SvodFieldNames.T90DICREPORTFORMS.LINK_FORM]);
                            var budgetLink = Convert.ToInt32(d[SvodFieldNames.T10MAINSAVEDFORMS.LINK_BUDGET]);
                            var organizationLink = Convert.ToInt32(d[SvodFieldNames.T10MAINSAVEDFORMS.LINK_ORGANIZATION]);

                            // A form with several attribute rows gets one saved form row per
                            // attribute row, with the index as suffix text; a single attribute
                            // row, or none, gives one row with an empty suffix. For example, three
                            // attribute rows give the suffixes 0, 1 and 2.
                            var blankRows = creationModel.GetAttributeDataRows(reportFormLink);
                            if (blankRows != null && blankRows.Count > 0)
                            {
                                for (int i = 0; i < blankRows.Count; i++)
                                {
                                    var row = creationModel.CreateSavedFormRow(period, budgetLink, organizationLink, 
                                            reportFormLink, false, blankRows.Count == 1 ? string.Empty : i.ToString(CultureInfo.InvariantCulture));
                                    processingSavedForms.Add(row, i);
                                }
                            }
                            else
                            {
                                var row = creationModel.CreateSavedFormRow(period, budgetLink, organizationLink, 
                                            reportFormLink, false, string.Empty);
                                processingSavedForms.Add(row, 0);
                            }
                        }
                        
                        // Each created row is turned into a report by creationModel.CreateReport,
                        // and the returned view state supplies the form code and attributes for
                        // the protocol row.
                        creationModel.ProcessMainSavedFormRows(processingSavedForms.Keys, row =>
                        {
                            var reportViewState = creationModel.CreateReport(row);
                            // When Attributes is null the label column is empty; otherwise its
                            // LABEL entry is written.
                            var attributes = reportViewState.Attributes;
                            
                            // The values are added by position, in the column order declared
                            // above.
                            protocol.AddRow(
                                reportViewState.FormCode,
                                row.GetPeriodString(),
                                row.GetOrganizationString(),
                                row.GetBudgetString(),
                                attributes != null ? attributes[SvodFieldNames.T13SPRFIELDLABELS.LABEL].ToString() : string.Empty,
                                row.Table.Columns.Contains(SvodEntityUtils.LINK_SAVED_FORM) ? row[SvodEntityUtils.LINK_SAVED_FORM].ToString() : string.Empty,
                                row.Table.Columns.Contains(SvodEntityUtils.SAVED_FORM_OTCHET) ? row[SvodEntityUtils.SAVED_FORM_OTCHET].ToString() : string.Empty);
                        });
                    }).
                     OnCompleted((s2, e2) =>
                                     {
                                         // The protocol is shown only if the first selected
                                         // entry's SHOW_PROTOCOL value is true; that value must be
                                         // a boxed bool for the cast to succeed. The table is
                                         // passed together with the cell writer below.
                                         if ((bool)selectedValues[0][ReportTaskList.CollectionDictionaryListKeys.SHOW_PROTOCOL])
                                         {
                                             SimpleModel.RaiseMessageViewRequest(protocol, View.CreateSavedForm.Title,
                                                           CreateSavedFormsProtocolCellWriter);
                                         }
                                     }).OnFailed(
                                         (s3, e3) =>
                                         Tasks.SaveAndShowSvodError("Ошибка при создании отчетов", e3)));   
        }

        /// <summary>
        /// Renders a protocol cell. For the LINK_SAVED_FORM column, matched case-insensitively so
        /// that the lower-case link_saved_form column qualifies, a non-empty value that parses as
        /// an int becomes a cell linking to R_SAVED_FORM;number, and true tells the caller the cell
        /// is written. For example, 1234 gives href R_SAVED_FORM;1234. An empty value, text that
        /// does not parse, any other column or a null builder returns false and appends nothing.
        /// </summary>
        private bool CreateSavedFormsProtocolCellWriter(StringBuilder protocol, string columnKey, object value)
        {
            int savedFormLink;
            if (protocol != null && string.Equals("LINK_SAVED_FORM", columnKey, StringComparison.InvariantCultureIgnoreCase)
                && !Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(value) && int.TryParse(value.ToString(), out savedFormLink))
            {
                protocol.AppendFormat("<td><a href=\"R_SAVED_FORM;{0}\">Открыть</a></td>", savedFormLink);
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Copies one report. A row whose SavedFormLink is not above zero has no stored form, so an
        /// information box is shown and nothing is started.
        /// </summary>
        private void CopyReport(SavedFormOpenInfo savedForm)
        {
            if (savedForm.SavedFormLink <= 0)
            {
                ChooseBox.Show("Копирование недоступно для несозданного отчета" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание",
                    Allabex.Core.Utils.ChooseBoxButtons.Ok, Allabex.Core.Utils.ChooseIcons.Information);
                return;
            }

            // FillSavedForms runs first in the background, and the rights flags are checked only
            // on completion; the copy opens only when both IsRead and IsWrite are set.
            BeginBackgroundCommand(
                "Копирование отчета...",
                BghInViewContextBuilder.FromAction(
                    () => SimpleModel.FillSavedForms(new List<SavedFormOpenInfo> { savedForm })).
                        OnCompleted(
                             (s2, e2) =>
                                 {
                                     if (savedForm.IsRead && savedForm.IsWrite)
                                     {
                                         var viewContext = new FrameContext { FrameInfo = new Allabex.Core.Views.Abstract.Frame.FrameInfo.FrameInfo { Text = string.Format("Форма: {0}", savedForm.FormCode) } };
                                         // The copy opens as a new saved form: its own link comes
                                         // from GetFakeLink, CopyLink points at the source form,
                                         // and the view state holds only the form link and code.
                                         var reportIdentifier = new ReportIdentifier
                                                                    {
                                                                        SavedFormLink = SvodConstants.GetFakeLink(),
                                                                        CopyLink = savedForm.SavedFormLink
                                                                    };

                                         var svodViewState = new ReportViewState
                                                                 {
                                                                     FormLink = savedForm.FormLink,
                                                                     FormCode = savedForm.FormCode
                                                                 };
                                         
                                         SavedFormTasks.OpenSavedFormInternal(savedForm.DataSource, reportIdentifier, viewContext, svodViewState);
                                     }
                                     else
                                     {
                                         ChooseBox.Show("Нет прав на просмотр/редактирование формы", "Внимание",
                                                        Allabex.Core.Utils.ChooseBoxButtons.Ok, Allabex.Core.Utils.ChooseIcons.Information);
                                     }
                                 }).
                        OnFailed(
                            (s3, e3) =>
                            Tasks.SaveAndShowSvodError("Ошибка при копировании отчета", e3)));
        }

        /// <summary>
        /// Starts a multi-report copy. Rows with no stored saved form are dropped, and if none
        /// remain an information box is shown instead. After FillSavedForms, only forms with both
        /// read and write rights are sent on in a selecting event named COPY_REPORTS. Forms without
        /// rights are dropped silently when at least one form qualifies, and a message is shown
        /// when none does.
        /// </summary>
        private void OnStartCopyReports(List<SavedFormOpenInfo> savedForms)
        {
            var formsToCopy = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
            if(formsToCopy.Count == 0)
            {
                ChooseBox.Show("Копирование недоступно для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание",
                    ChooseBoxButtons.Ok, ChooseIcons.Information);
                return;
            }

            BeginBackgroundCommand(
                "Копирование отчетов...",
                BghInViewContextBuilder.FromAction(
                    () => SimpleModel.FillSavedForms(formsToCopy)).
                        OnCompleted(
                             (s2, e2) =>
                                 {
                                     var savedFormsWithRights = formsToCopy.Where(sf => sf.IsRead && sf.IsWrite).ToList();
                                     if (savedFormsWithRights.Any())
                                     {
                                         OnValuesSelecting(
                                             new SelectingViewEventArgs(
                                                 ReportTaskList.EventSelectingNames.COPY_REPORTS,
                                                 savedFormsWithRights));
                                     }
                                     else
                                     {
                                         ChooseBox.Show("Нет прав на копирование форм", "Внимание",
                                                        ChooseBoxButtons.Ok, ChooseIcons.Information);
                                     }
                                 }).
                         OnFailed(
                             (s3, e3) =>
                             Tasks.SaveAndShowSvodError("Ошибка при копировании отчетов", e3)));
        }

        /// <summary>
        /// Finishes the copy using the target given in the first selected entry: its business
        /// period, its budget and organization links and its DEL_REPORTS flag; later entries are
        /// not read. The flag is passed straight to SimpleModel.CopyReports.
        /// </summary>
        private void OnFinishCopyReports(List<SavedFormOpenInfo> savedForms, DictionaryList selectedValues)
        {
            var period = (Period)selectedValues[0][ReportTaskList.CollectionDictionaryListKeys.BUSINESS_PERIOD];
            var budgetLink = Convert.ToInt32(selectedValues[0][ReportTaskList.CollectionDictionaryListKeys.LINK_BUDGET]);
            var organizationLink = Convert.ToInt32(selectedValues[0][ReportTaskList.CollectionDictionaryListKeys.LINK_ORGANIZATION]);
            var delReports = Convert.ToBoolean(selectedValues[0][ReportTaskList.CollectionDictionaryListKeys.DEL_REPORTS]);

            string htmlProtocol = null;

            BeginBackgroundCommand(
                "Копирование отчетов...",
                BghInViewContextBuilder.FromBackgroundCommand(s => SimpleModel.CopyReports(savedForms, period, budgetLink, organizationLink, delReports)).
                    OnCompleted(
                        (s2, e2) =>
                            {
                                // htmlProtocol is not assigned before this point, so the protocol
                                // comes from SimpleModel.GetReportCopyProtocol once the copy has
                                // finished. It is raised as received data, followed by
                                // RaisePanelLoaded(false).
                                htmlProtocol = htmlProtocol ?? SimpleModel.GetReportCopyProtocol();
                                SimpleModel.RaiseDataReceived(htmlProtocol);
                                SimpleModel.RaisePanelLoaded(false);
                            }).
                    OnFailed(
                        (s2, e2) =>
                        Tasks.SaveAndShowSvodError("Ошибка при копировании отчета", e2)));
        }
        
        /// <summary>
        /// Opens stored saved forms in the Excel client after three filters in turn. A form must be
        /// stored; after FillSavedForms it must have both IsRead and IsWrite; and its form code
        /// must not equal SvodConstants.RRO, compared case-insensitively. A filter that leaves
        /// nothing shows its own information box and stops.
        /// </summary>
        private void OnOpenExcelClient(List<SavedFormOpenInfo> savedForms)
        {
            var excelForms = savedForms.Where(sf => sf.SavedFormLink > 0).ToList();
            if (excelForms.Count == 0)
            {
                ChooseBox.Show("Excel-клиент недоступен для несозданных отчетов" + ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM, "Внимание",
                    ChooseBoxButtons.Ok, ChooseIcons.Information);
                return;
            }

            BeginBackgroundCommand(
                "Открытие excel-клиента...",
                BghInViewContextBuilder.FromAction(
                    () => SimpleModel.FillSavedForms(excelForms)).
                        OnCompleted(
                             (s2, e2) =>
                                 {
                                     var savedFormsWithRights = excelForms.Where(sf => sf.IsRead && sf.IsWrite).ToList();
                                     if (savedFormsWithRights.Any())
                                     {
                                         var savedFormsWithRightsWithoutRro =
                                             savedFormsWithRights.Where(
                                                 sf => !string.Equals(SvodConstants.RRO, sf.FormCode, StringComparison.InvariantCultureIgnoreCase)).ToList();
                                         if (savedFormsWithRightsWithoutRro.Any())
                                         {
                                             // Only the forms with rights and without the RRO code
                                             // are passed here.
                                             OnOpenExcelClientInternal(savedFormsWithRightsWithoutRro);
                                         }
                                         else
                                         {
                                             // Reached when every form with both rights has the
                                             // RRO code.
                                             ChooseBox.Show("Редактирование РРО не доступно в excel-клиенте", "Внимание",
                                                        ChooseBoxButtons.Ok, ChooseIcons.Information);
                                         }
                                     }
                                     else
                                     {
                                         // Reached when none of the filled forms has both read and
                                         // write rights.
                                         ChooseBox.Show("Нет прав на редактирование форм", "Внимание",
                                                        ChooseBoxButtons.Ok, ChooseIcons.Information);
                                     }
                                 }).
                         OnFailed(
                             (s3, e3) =>
                             Tasks.SaveAndShowSvodError("Ошибка при открытии excel-клиента", e3)));
        }
    }
}
