/*
 * Runs the task-list presenter's long operations on saved forms through BackgroundHandlerHelper,
 * pairing a background delegate that loads or changes data with a completion delegate that opens
 * frames, shows messages or raises further events. Input comes from SelectingViewEventArgs or from
 * lists of SavedFormOpenInfo and goes into SimpleModel calls such as FillSavedForms,
 * GetAllVersions, DeleteReports and ChangeStatuses. Results reach the completion delegate through
 * local variables that both lambdas capture. Most operations use DoWorkModal, and restore uses
 * DoWork. A status change runs in two stages: BeginChangeStatuses finds the forms that may move,
 * then BeginChangeStatusesInternal changes them, with the view unbound during each stage and bound
 * again by posts to MainThreadSynchronizationContext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Allabex.Core.Collections;
using Allabex.Core.ComponentModel;
using Allabex.Core.Data.Extensions;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Utils;
using Allabex.Core.Utils;
using Allabex.Core.Multithreading;
using Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.Frame.FrameInfo;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Report.ReportCalculations;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.ReportCalculations;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report.SavedForm;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.DomainPresenters.Utils;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    public partial class ReportTaskListPresenterTemplate<TView, TModel> :
        BaseDictionaryPresenterTemplate<TView, TModel>
            where TView : IReportTaskListView
            where TModel : IReportTaskListModel
    {
        /// <summary>
        /// Opens one new report per form link chosen in the creation dialog. Each link starts its
        /// own modal background operation, which decides whether the form is entered in create mode
        /// and, if so, fills the view state's budget and organization details before the saved form
        /// opens.
        /// </summary>
        protected void BeginCreateReport(
            SelectingViewEventArgs e,
            ReportCreationPresenter creationPresenter)
        {
            // The creation identifier supplies the year of the report period and the end date
            // later passed to FormInputModeCreate.
            var creationIdentifier = e.Context.GetIdentifier<ReportCreationIdentifier>();

            // Each selected value is a string holding a form link. The query is deferred, so
            // Int32.Parse runs as the foreach below enumerates it and throws on any value that is
            // not a whole number.
            var formLinks = from String row in (DictionaryList) e.Values
                            select Int32.Parse(row);
            // Budget and organization links are read once and shared by every form in the loop.
            int budgetLink = viewContext.GetFairValue<Int32>("BUDGET_LINK");
            int organizationLink = viewContext.GetFairValue<Int32>("ORGANIZATION_LINK");
            // Each iteration builds its own viewState, reportIdentifier, inputModeCreate and
            // frameContext, so the lambdas of one form never see another form's values.
            foreach (var formLink in formLinks)
            {
                // Only the links are known at this point; codes and names are added by the
                // background step, and only when the form is in create mode.
                var viewState = new ReportViewState
                                    {
                                        StructId = SvodConstants.SF_STRUCT_SAVED_FORM,
                                        Copyright = ViewManager.BaseFormDescription,
                                        BudgetLink = budgetLink,
                                        OrganizationLink = organizationLink,
                                        FormLink = formLink
                                    };
                // The period type is narrowed to Byte, cast to PeriodType for the Period below,
                // and passed as the Byte to DateUtils.GetPeriodEnd for the organization lookup.
                var reportPeriodType = (Byte)viewContext.GetFairValue<Int32>("PERIOD_TYPE");
                var reportPeriodNumber = viewContext.GetFairValue<Int32>("PERIOD_NUMBER");
                // The identifier pairs the link from SvodConstants.GetFakeLink with a period made
                // from the view context's period type and number and the creation identifier's
                // year.
                var reportIdentifier = new ReportIdentifier
                                           {
                                               SavedFormLink = SvodConstants.GetFakeLink(),
                                               Period = new Period(
                                                   (PeriodType)reportPeriodType,
                                                   reportPeriodNumber,
                                                   creationIdentifier.Period.Year)
                                           };

                // Written by the background delegate and read by the completion delegate; it stays
                // false if the background step never sets it.
                bool inputModeCreate = false;
                // The frame uses the frame type of the triggering context and an empty caption.
                var frameContext = new FrameContext(
                    e.Context.FrameType)
                                   {
                                       FrameInfo = new FrameInfo { Text = "" }
                                   };
                // The first delegate runs in the background with the handler for progress; the
                // second opens the form after that work completes.
                BackgroundHandlerHelper.DoWorkModal(
                    e.Context.DataSource,
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;
                        // Decides from the form, the period end date, the budget and the
                        // organization whether the form is entered in create mode; the other
                        // lookups run only when this is true.
                        inputModeCreate = LoadDataModel2.FormInputModeCreate(
                            bgHandler,
                            viewState.FormLink,
                            reportIdentifier.Period.EndDate,
                            viewState.BudgetLink,
                            viewState.OrganizationLink,
                            new LoadDataContext2(creationPresenter.DataSource));

                        // When not in create mode, the view state keeps only links and no budget
                        // or organization lookups are made.
                        if (inputModeCreate)
                        {
                            var budgets = LoadDataModel2.GetDictBudgets(
                                bgHandler,
                                viewState.BudgetLink,
                                new LoadDataContext2(creationPresenter.DataSource));
                            // Only the first returned row is used; with no rows the budget fields
                            // are left unset.
                            var budget = budgets.Rows.Count > 0 ? budgets.Rows[0] : null;

                            if (budget != null)
                            {
                                viewState.BudgetCode = budget["CODE"].ToString();
                                viewState.BudgetName = budget["NAME"].ToString();
                                // LINK_BUDGET_TYPE becomes null when the column holds null, DBNull
                                // or an empty value, and is cast to Int32 otherwise.
                                viewState.BudgetTypeLink = !Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(budget["LINK_BUDGET_TYPE"])
                                                               ? (Int32) budget["LINK_BUDGET_TYPE"]
                                                               : (Int32?) null;
                            }
                            // Organizations are looked up as of the end of the report period, so
                            // one that is closed by that date returns no row and falls to the
                            // closed-organization branch.
                            var organizations = LoadDataModel2.GetDictOrganizations(
                                bgHandler,
                                viewState.OrganizationLink,
                                Allabex.Svod.Utils.Utils.DateUtils.GetPeriodEnd(reportPeriodType, reportPeriodNumber, creationIdentifier.Period.Year),
                                new LoadDataContext2(creationPresenter.DataSource));
                            var organization = organizations.Rows.Count > 0 ? organizations.Rows[0] : null;
                            if (organization != null)
                            {
                                viewState.OrganizationCode = organization["CODE"].ToString();
                                viewState.OrganizationName = organization["NAME"].ToString();
                                viewState.OrganizationNameShort = organization["NAME_SHORT"].ToString();
                            }
                            else
                            {
                                //организация закрыта в текущем периоде (или неизвестна)
                                var organizationDescription = new BudgetHierarchyModel.ClosedOrganizationDescription(
                                    viewState.OrganizationLink, creationPresenter.DataSource, bgHandler);
                                viewState.OrganizationCode = organizationDescription.OrganizationCode;
                                viewState.OrganizationName = organizationDescription.OrganizationName;
                                viewState.OrganizationNameShort = organizationDescription.OrganizationNameShort;
                            }
                            // Pauses the background delegate through ThreadSleep(1000) after the
                            // lookups and before returning.
                            ThreadSleep(1000);
                        }
                        return true;
                    },
                    (s3, e3) =>
                    {
                        // Both branches open the same saved form with the same arguments; the
                        // create-mode view state carries the loaded codes and names.
                        if (inputModeCreate)
                        {
                            SavedFormTasks.OpenSavedFormInternal(
                                e.Context.DataSource,
                                reportIdentifier,
                                frameContext,
                                viewState);
                        }
                        else
                        {
                            // Outside create mode the form still opens, using only the links in
                            // the view state.
                            SavedFormTasks.OpenSavedFormInternal(
                                e.Context.DataSource,
                                reportIdentifier,
                                frameContext,
                                viewState);

                            // After the form opens, a message tells the user that the form needs
                            // no data input.
                            ChooseBox.Show(
                                "Форма не требует ввода данных.",
                                "Информация",
                                ChooseBoxButtons.Ok,
                                ChooseIcons.Information);
                        }
                    });
            }
        }

        /// <summary>
        /// Creates default saved forms for the selected values in one modal background operation
        /// and then shows an HTML protocol with one row per created form.
        /// </summary>
        protected void BeginCreateSavedForm(SelectingViewEventArgs e, ReportCreationPresenter creationPresenter)
        {
            // The creation identifier provides the period end date, task link, application link
            // and classifier type link passed to the model.
            var creationIdentifier = e.Context.GetIdentifier<ReportCreationIdentifier>();
            var creationModel = creationPresenter.SimpleModel;
            // Captured by the background delegate, which hands the list straight to the model.
            var selectedValues = (DictionaryList)e.Values;

            // The protocol table has nine columns, each with a TypedString.Null default; rows
            // returned by the model are imported into it.
            var protocol = CollectionBuilder.CreateOdbDataTable(
                new[]
                    {
                        new KeyValuePair<BaseColumn, TypedString>(new BaseColumn("TASK_LINK", "ID Задачи", DataTypes.Integer), TypedString.Null),
                        new KeyValuePair<BaseColumn, TypedString>(new BaseColumn("SAVED_FORM_LINK", "ID Формы", DataTypes.Integer), TypedString.Null),
                        new KeyValuePair<BaseColumn, TypedString>(new BaseColumn("FORM_CODE", "Код формы", DataTypes.Integer), TypedString.Null),
                        new KeyValuePair<BaseColumn, TypedString>(new BaseColumn("PERIOD", "Период", DataTypes.String), TypedString.Null),
                        new KeyValuePair<BaseColumn, TypedString>(new BaseColumn("ORGANIZATION", "Организация", DataTypes.String), TypedString.Null),
                        new KeyValuePair<BaseColumn, TypedString>(new BaseColumn("BUDGET", "Бюджет", DataTypes.String), TypedString.Null),
                        new KeyValuePair<BaseColumn, TypedString>(new BaseColumn("ATTRIBUTE_LABEL", "Атрибуты", DataTypes.String), TypedString.Null),
                        new KeyValuePair<BaseColumn, TypedString>(new BaseColumn("LINK_SAVED_FORM", "Отчет", DataTypes.String), TypedString.Null),
                        new KeyValuePair<BaseColumn, TypedString>(new BaseColumn("RESULT", "Результат", DataTypes.String), TypedString.Null)
                    });
            // The completion delegate does not check e3, so the protocol is shown and AutoReload
            // runs whatever state the work ended in.
            BackgroundHandlerHelper.DoWorkModal(
                e.Context.DataSource,
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    // The model returns a set of tables and the first row of each table becomes
                    // one protocol row. The query is deferred, so CreateDefaultSavedFormsEndingWC
                    // runs only when rows is enumerated by the Each call below, still on the
                    // background thread.
                    var rows =
                        from OdbDataTable sf in creationModel.CreateDefaultSavedFormsEndingWC(
                            selectedValues,
                            creationIdentifier.Period.EndDate,
                            creationIdentifier.TaskLink,
                            creationIdentifier.AppLink,
                            e.OwnerFormType,
                            creationIdentifier.ClassifierTypeLink,
                            bgHandler).Tables
                        select (OdbDataRow)sf.Rows[0];

                    // ImportRow adds a copy of each row into the protocol table.
                    rows.Each(row => protocol.ImportRow(row));

                    result = null;
                    return true;
                },
                (object s3, CompleteState e3) =>
                {
                    // The header map lists seven of the nine columns; TASK_LINK and
                    // SAVED_FORM_LINK are not among its keys. CreateSavedFormsProtocolCellWriter
                    // is passed as the cell writer.
                    Allabex.Svod.DomainPresenters.Tasks.Tasks.ShowHtmlProtocolModal(
                        DataSource,
                        "PLAIN_HTML_PROTOCOL",
                        SvodHtmlProtocol.GetHtmlProtocol(
                            protocol,
                            new Dictionary<string, string>
                                {
                                    {"form_code", "Код формы"},
                                    {"period", "Период"},
                                    {"organization", "Организация"},
                                    {"budget", "Бюджет"},
                                    {"attribute_label", "Атрибуты"},
                                    {"link_saved_form", "Отчет"},
                                    {"result", "Результат"}
                                },
                            "Протокол создания отчетов",
                            (string)null,
                            (StringBuilder)null,
                            (StringBuilder)null,
                            default(KeyValuePair<string, List<string>>),
                            new Func<StringBuilder, string, object, bool>(CreateSavedFormsProtocolCellWriter)).ToString(),
                        "Протокол создания отчетов");

                    // Reloads the list after the protocol window so newly created forms appear.
                    AutoReload();
                });
        }

        /// <summary>
        /// Loads the rights of one saved form in the background and opens it for editing only when
        /// both read and write rights are present.
        /// </summary>
        protected void BeginEditSavedForm(SavedFormOpenInfo savedForm)
        {
            BackgroundHandlerHelper.DoWorkModal(
                DataSource,
                () =>
                {
                    // The check in the completion delegate reads IsRead and IsWrite from this same
                    // savedForm instance after FillSavedForms has run on it.
                    SimpleModel.FillSavedForms(new List<SavedFormOpenInfo> { savedForm });
                },
                (s2, e2) =>
                {
                    // Read alone is not enough; without write rights a warning is shown and
                    // nothing opens.
                    if (savedForm.IsRead && savedForm.IsWrite)
                    {
                        FrameContext frameContext = new FrameContext(FrameType.Local)
                            {
                                FrameInfo = new FrameInfo { Text = $"Форма: {savedForm.FormCode}", },
                            };

                        // The existing saved form link opens the selected report itself for
                        // editing.
                        ReportIdentifier reportIdentifier = new ReportIdentifier { SavedFormLink = savedForm.SavedFormLink };
                        // Only the form link and code are set, unlike report creation, which also
                        // fills budget and organization fields.
                        ReportViewState viewState = new ReportViewState() { FormLink = savedForm.FormLink, FormCode = savedForm.FormCode };
                        // Opens through the form's own data source rather than the presenter's.
                        SavedFormTasks.OpenSavedFormInternal(savedForm.DataSource, reportIdentifier, frameContext, viewState);
                    }
                    else
                    {
                        ChooseBox.Show(
                            "Нет прав на просмотр/редактирование формы", 
                            "Внимание", 
                            ChooseBoxButtons.Ok, 
                            ChooseIcons.Information);
                    }
                });
        }

        /// <summary>
        /// Loads rights for the forms chosen for copying and passes on only those that can be read
        /// and written.
        /// </summary>
        protected void BeginCopySavedForm(SelectingViewEventArgs e)
        {
            List<SavedFormOpenInfo> formsToCopy = (List<SavedFormOpenInfo>)e.Values;
            BackgroundHandlerHelper.DoWorkModal(DataSource,
                                                () =>
                                                    {
                                                        SimpleModel.FillSavedForms(formsToCopy);
                                                    },
                                                (s2, e2) =>
                                                    {
                                                        // Copying requires both IsRead and IsWrite; forms
                                                        // without either are dropped silently if at least
                                                        // one form qualifies.
                                                        var readableForms = formsToCopy
                                                            .Where(sf => sf.IsRead && sf.IsWrite)
                                                            .ToList();
                                                        if (readableForms.Any())
                                                        {
                                                            // Raises a new selection event named COPY_REPORTS
                                                            // with the filtered forms for the copy step to
                                                            // handle.
                                                            OnValuesSelecting(new SelectingViewEventArgs(
                                            "COPY_REPORTS",
                                            readableForms));
                                                        }
                                                        else
                                                        {
                                                            ChooseBox.Show("Нет прав на копирование форм",
                                                                "Внимание",
                                                                ChooseBoxButtons.Ok,
                                                                ChooseIcons.Information);
                                                        }
                                                    });
        }

        /// <summary>
        /// Loads rights for the given forms and sends those the user may edit to the Excel client.
        /// </summary>
        public void BeginEditSavedForms(List<SavedFormOpenInfo> excelForms)
        {
            BackgroundHandlerHelper.DoWorkModal(
                DataSource,
                () =>
                {
                    SimpleModel.FillSavedForms(excelForms);
                },
                (s2, e2) =>
                {
                    // Forms need both read and write rights; if none qualify, the no-rights
                    // message below is shown.
                    var formsToOpen = excelForms.Where(sf => sf.IsRead && sf.IsWrite).ToList();
                    if (formsToOpen.Any())
                    {
                        // Forms with code RRO are removed by a case-insensitive comparison. If
                        // rights allowed only RRO forms, the list is now empty and a message
                        // explains that RRO editing is not available in the Excel client.
                        formsToOpen = formsToOpen.Where(form => !string.Equals("RRO", form.FormCode, StringComparison.InvariantCultureIgnoreCase)).ToList();
                        if (formsToOpen.Any())
                        {
                            OnOpenExcelClientInternal(formsToOpen);
                        }
                        else
                        {
                            ChooseBox.Show("Редактирование РРО не доступно в excel-клиенте",
                                "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                            return;
                        }
                    }
                    else
                    {
                        ChooseBox.Show("Нет прав на редактирование форм",
                            "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                    }
                });
        }

        /// <summary>
        /// Loads rights for the given forms and deletes those that qualify, all inside one modal
        /// background delegate.
        /// </summary>
        public void BeginDeleteSavedForms(List<SavedFormOpenInfo> savedForms)
        {
            BackgroundHandlerHelper.DoWorkModal(
                DataSource,
                () =>
                    {
                        SimpleModel.FillSavedForms(savedForms);
                        // A form qualifies when it has a positive saved form link, delete rights,
                        // and is either in the recycle bin or has a status that
                        // SavedFormStatusUtils.IsStatusDeleted treats as deleted against
                        // SimpleModel.Statuses.
                        var deletableForms = savedForms
                            .Where(sf => 
                                sf.SavedFormLink > 0 
                                    && sf.IsDelete
                                    && (sf.IsInRecycle || Allabex.Svod.Utils.Utils.SavedFormStatusUtils.IsStatusDeleted(SimpleModel.Statuses, sf.SavedFormStatusLink)))
                            .ToList();
                        // If no form qualifies, a no-rights message is shown and nothing is
                        // deleted.
                        if (deletableForms.Any())
                        {
                            SimpleModel.DeleteReports(deletableForms);
                        }
                        else
                        {
                            ChooseBox.Show("Нет прав на удаление форм",
                                "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Information);
                        }
                    });
        }

        /// <summary>
        /// Deletes every version of the given forms except the active ones.
        /// </summary>
        protected void BeginDeleteDublFormVersions(List<SavedFormOpenInfo> savedForms)
        {
            // Filled by the background delegate; it stays null if the work stops before the
            // assignment.
            List<SavedFormOpenInfo> delForms = null;
            BackgroundHandlerHelper.DoWorkModal(
                DataSource,
                () =>
                    {
                        List<SavedFormOpenInfo> allVersions = SimpleModel.GetAllVersions(savedForms);
                        List<SavedFormOpenInfo> activeVersions = SimpleModel.GetActiveVersions(savedForms);

                        // A version is kept when some active version has the same TaskLink,
                        // SavedFormLink and DataSourceID. For example, with versions A, B and C
                        // where only B is active, A and C are deleted.
                        delForms = allVersions.Where(sf => !activeVersions.Exists(s =>
                                        s.TaskLink == sf.TaskLink &&
                                        s.SavedFormLink == sf.SavedFormLink &&
                                        s.DataSourceID == sf.DataSourceID))
                            .ToList();
                    },
                (s3, e3) =>
                    {
                        // Deletion is skipped when the list is null or empty.
                        if (delForms != null && delForms.Any())
                        {
                            DeleteReports(delForms);
                        }
                    });
        }

        /// <summary>
        /// Deletes all versions of the given forms, active ones included.
        /// </summary>
        protected void BeginDeleteAllFormVersions(List<SavedFormOpenInfo> savedForms)
        {
            List<SavedFormOpenInfo> delForms = null;
            BackgroundHandlerHelper.DoWorkModal(
                DataSource,
                () =>
                    {
                        // Filled in the background; the completion delegate checks it before use.
                        delForms = SimpleModel.GetAllVersions(savedForms);
                    },
                (s3, e3) =>
                    {
                        // An empty or unset list means nothing is deleted.
                        if (delForms != null && delForms.Any())
                        {
                            DeleteReports(delForms);
                        }
                    });
        }

        /// <summary>
        /// Restores the given forms in a non-modal background operation and then starts a save.
        /// </summary>
        protected void BeginRestoreSavedForms(List<SavedFormOpenInfo> savedForms)
        {
            BackgroundHandlerHelper.DoWork(
                DataSource,
                () =>
                {
                    SimpleModel.RestoreReports(savedForms);
                },
                (s2, e2) =>
                {
                    // BeginSave runs only when the restore completed normally.
                    if (e2 == CompleteState.Normal)
                    { 
                    BeginSave();
                    }
                });
        }

        /// <summary>
        /// Computes the statuses that all selected forms may move to, stores them in
        /// args.Additional under STATUSES and hands args back to the view.
        /// </summary>
        protected void BeginGetFormsForBpmsAction(object s,
            SavedFormsOperationEventArgs args)
        {
            // Collects status links across the forms in order; after each BPMS form, each common
            // link appears in it once per form processed.
            List<int> statuses = new List<int>();

            BackgroundHandlerHelper.DoWorkModal(
                DataSource,
                (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        // The index matters: both branches treat form 0 differently from the later
                        // forms.
                        for (int i = 0; i < args.SavedForms.Count; i++)
                        {
                            if (SimpleModel.Settings.UseBPMS
                                && args.SavedForms[i].BpmsStatusLink != 0)
                            {
                                // With BPMS in use and a nonzero BPMS status, the available
                                // statuses come from the BPMS model call.
                                List<int> availableStatusLinks = SimpleModel.GetAvailableBPMSStatuses(bghandler, args.SavedForms[i]);
                                statuses.AddRange(availableStatusLinks);
                                // Keeps only links that appear exactly i + 1 times, which gives
                                // the intersection when each form's list has no duplicates. For
                                // example, with form 0 giving 3 and 5 and form 1 giving 5 and 7,
                                // the list becomes 3, 5, 5, 7; only 5 appears twice, so 5, 5
                                // remains.
                                statuses.RemoveAll(
                                    link =>
                                        statuses.Count(s1 => s1 == link) != i + 1);
                            }
                            else
                            {
                                // Otherwise the form's rights map each status to allowed or not.
                                foreach (var rr in SimpleModel.GetFormRights(bghandler, args.SavedForms[i]).Statuses)
                                {
                                    if (rr.Value)
                                    {
                                        // For the first form, every allowed status is added.
                                        if (i == 0)
                                        {
                                            statuses.Add(rr.Key);
                                        }
                                    }
                                    else
                                    {
                                        // For later forms, each status marked not allowed is
                                        // removed once; allowed statuses are not added again and
                                        // statuses missing from the map are kept.
                                        if (i > 0)
                                        {
                                            statuses.Remove(rr.Key);
                                        }
                                    }
                                }
                            }
                        }

                        // Passes the list back through the event args rather than through result.
                        args.Additional.Add("STATUSES", statuses);
                        result = null;
                        return true;
                    },
                (s1, e1) =>
                    {
                        // The view continues only after a normal completion.
                        if (e1 == CompleteState.Normal)
                        {
                            View.AfterBackgroundOperation(args);
                        }
                    });
        }

        /// <summary>
        /// Смена статуса
        /// </summary>
        public void BeginChangeStatuses(
            List<SavedFormOpenInfo> forms,
            Int32 statusTo,
            string note)
        {
            // Assigned in the background; its SavedFormsWithChangedStatus list decides the next
            // stage.
            var changeResult = new ChangeStatusResult();
            BackgroundHandlerHelper.DoWorkModal(
                DataSource,
                (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                    {
                        // The view is unbound on the main thread before the check starts.
                        MainThreadSynchronizationContext.Post(
                            _ => View.UnBindData(),
                            null);
                        // The note is not passed here; this step only works out which forms may
                        // move to statusTo. The view is bound again on the main thread, and the
                        // forms that may move are changed there with the note.
                        changeResult = SimpleModel.GetChangeStatusLinks(bghandler, forms, statusTo);
                        // Posted after the check so that binding and the next step run on the main
                        // thread. When at least one form may move, BeginChangeStatusesInternal
                        // starts a second modal operation; otherwise a warning about missing
                        // rights is shown.
                        MainThreadSynchronizationContext.Post(
                            _ =>
                            {
                                View.BindData();
                                if (changeResult.SavedFormsWithChangedStatus.Count > 0)
                                    BeginChangeStatusesInternal(note, changeResult.SavedFormsWithChangedStatus);
                                else
                                    ChooseBox.Show("Нет прав на смену статусов отчетов", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning);
                            },
                            null);
                        result = null;
                        return true;
                    },
                (object s3, Exception e3) =>
                    {
                        // On an error, the view is bound again so it does not stay unbound, and
                        // the error is saved and shown.
                        View.BindData();
                        Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при проверке прав", e3);
                    });
        }

        /// <summary>
        /// Performs the status change with the note for the forms chosen in BeginChangeStatuses.
        /// The docs list is not passed to SimpleModel.ChangeStatuses, which is called with only the
        /// handler and the note.
        /// </summary>
        protected void BeginChangeStatusesInternal(string note, List<SavedFormOpenInfo> docs)
        {
            // Replaced by the model's result in the background; it is not read after that in this
            // method.
            SvodSaveResult saveResult = new SvodSaveResult();

            BackgroundHandlerHelper.DoWorkModal(
                DataSource,
                (IBackgroundHandler bgHandler, out object result, object[] args) =>
                    {
                        // Unbinding is posted to the main thread before the change, as in
                        // BeginChangeStatuses.
                        MainThreadSynchronizationContext.Post(
                            _ => View.UnBindData(),
                            null);
                        result = null;
                        // The change runs on the background thread after the view has been
                        // unbound; the view is bound again once it is done, and only errors are
                        // handled in the completion callback.
                        saveResult = SimpleModel.ChangeStatuses(bgHandler, note);
                        // Binding is posted once ChangeStatuses has returned; if ChangeStatuses
                        // throws, the error delegate binds instead.
                        MainThreadSynchronizationContext.Post(
                            _ => View.BindData(),
                            null);
                        return true;
                    },
                (object s3, Exception e3) =>
                    {
                        // Binds the view again and saves and shows the error raised during the
                        // status change.
                        View.BindData();
                        Allabex.Svod.DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при смене статуса", e3);
                    });
        }
    }
}
