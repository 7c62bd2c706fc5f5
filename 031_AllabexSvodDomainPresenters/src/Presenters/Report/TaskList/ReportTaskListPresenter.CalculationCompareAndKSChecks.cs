/*
 * Runs four report actions for the task list: the "dotcalc" calculation, recalculation of results
 * with an optional KS check, a side-by-side comparison of two saved forms' cell values, and inside
 * or outside KS checks for a selected row. Each action first checks the selection and, if it is
 * unusable, either shows an information box or does nothing. The private actions then do their
 * loading through TaskBuilder inside ViewContext with a progress caption and pass the result to
 * another presenter or task service. The three private actions catch every exception and hand it
 * to ExceptionUtils.SaveAndShowError with a message for that action. The two public KS methods
 * have no catch of their own.
 */
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.Identifiers;
using Allabex.Core.ObjectValuesStorage;
using Allabex.Core.Utils;
using Allabex.Core.Validation;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.FileArchive.DomainModels.Identifiers;
using Allabex.Reports.DomainObjects.Identifiers;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Storages.Abstract;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Report;
using Allabex.Svod.DomainPresenters.Presenters.Common;
using Allabex.Svod.DomainPresenters.Presenters.Common.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Report.ReportCalculations;
using Allabex.Svod.DomainPresenters.Publish;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils.Enums;
using Allabex.Svod.Utils.Extensions;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Utils.Validation;
using Allabex.Svod.Views.UI.Report;
using Allabex.Svod.Views.UI.Report.TaskList;
using Allabex.Utilities.EqualityComparing;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static Allabex.Svod.Utils.Const.BaseConsts;
using static Allabex.Svod.Utils.Const.PathConstants;
using GridRowEventArgs = Allabex.Core.Data.DataRunner.GridRowEventArgs;
using ISavedFormPresenter = Allabex.Svod.DomainPresenters.Presenters.Common.ISavedFormPresenter;
using PARVALS = Allabex.Svod.DomainModels.Reporting.ReportPublisherModel.PARVALS;

namespace Allabex.Svod.DomainPresenters.Presenters.Report.TaskList
{
    public abstract partial class ReportTaskListPresenter<TViewInterface, TModel>
        : BaseDictionaryPresenter<TViewInterface, TModel, ReportTaskListPresenterDeps<TViewInterface, TModel>>
        where TViewInterface : IReportTaskListView
        where TModel : IReportTaskListModel
    {
        /// <summary>
        /// Only saved forms that have been created (SavedFormLink &gt; 0) are passed on to
        /// ReportCalculateByMaskPresenterRunner. If none qualify, the user gets an information box
        /// and nothing opens.
        /// </summary>
        private async Task DoDotcalcReport(List<ISavedFormInfo> savedForms, CancellationToken cancellationToken)
        {
            // Example: forms with SavedFormLink values 0, 12 and 0 leave a list holding only the
            // form with link 12.
            var formsToCalculate = savedForms.Where(sf => sf.SavedFormLink > 0).ToList<ISavedFormInfo>();

            // An empty filtered list covers both an empty input and a selection made only of
            // uncreated forms. Either way the method returns before any view-context work runs.
            if (formsToCalculate.Count == 0)
            {
                await ChooseBox.ShowAsync(
                        $"Досчет недоступен для несозданных отчетов{ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM}",
                        "Внимание",
                        ChooseBoxButtons.OK, ChooseIcons.Information, cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);

                return;
            }

            try
            {
                // The action body is empty, so this step loads nothing itself. The only work done
                // here is the RunInViewContext call with its caption, which runs before the
                // presenter is opened.
                await TaskBuilder
                    .FromAction(ct =>
                    {
                    })
                    .RunInViewContext(
                        ViewContext,
                        "Загрузка параметров...")
                    .ConfigureAwait(continueOnCapturedContext: false);

                // The identifier carries only the filtered forms, so uncreated forms never reach
                // the calculate-by-mask presenter. Every other optional argument is null, and the
                // frame is FrameType.Normal.
                await ReportCalculateByMaskPresenterRunner.OpenAndBuildAsync(
                    null,
                    null,
                    new ReportCalculateByMaskIdentifier()
                    {
                        SavedForms = formsToCalculate
                    },
                    FrameType.Normal,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    cancellationToken)
                .ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                // Failures from either awaited step, including cancellation of the token, are
                // logged and shown here and are not rethrown to the caller.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке параметров", ex);
            }
        }

        /// <summary>
        /// Uses the same created-form guard as DoDotcalcReport, but it only tests for at least one
        /// created form. Once that passes, the whole input list, uncreated forms included, goes
        /// into the calculation context. checkKSAfter becomes the context's CheckKS flag.
        /// </summary>
        private async Task DoReportRecalculation(List<SavedFormCheckKSInfo> savedForms,
            bool checkKSAfter, CancellationToken cancellationToken)
        {
            // Example: links 0 and 5 pass the guard, and both forms are then sent on. Links 0 and
            // 0 stop here with the information box.
            if (savedForms.Where(sf => sf.SavedFormLink > 0).ToList().Count == 0)
            {
                await ChooseBox.ShowAsync(
                        $"Расчет невозможен для несозданных отчетов{ReportTaskListModel.MSG_NOT_CREATED_SAVED_FORM}",
                        "Внимание",
                        ChooseBoxButtons.OK, ChooseIcons.Information, cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);

                return;
            }
            try
            {
                // The function returns savedForms as it is, so formsWithValues refers to the same
                // list that passed the guard above.
                List<SavedFormCheckKSInfo> formsWithValues = await TaskBuilder.FromFunc(ct =>
                {
                    return savedForms;
                })
                    .RunInViewContext<List<SavedFormCheckKSInfo>>(ViewContext, "Расчет итогов...")
                    .ConfigureAwait(continueOnCapturedContext: false);

                if (formsWithValues is { Count: > 0 })
                {
                    // This context is the only input ReportCalculationsPresenter receives besides
                    // this presenter and the token. CheckKS tells it whether a KS check should
                    // follow the calculation.
                    var context = new SavedFormCalculationContext()
                    {
                        CheckKS = checkKSAfter,
                        SavedForms = formsWithValues
                    };

                    // Passes this presenter in as the first argument, so the calculation runs with
                    // the task list as its owner.
                    await ReportCalculationsPresenter.CalculateResultsAsync(this, context, cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false);
                }
                else
                    await ChooseBox.ShowAsync("Нет прав на расчет итогов", "Внимание",
                            ChooseBoxButtons.OK, ChooseIcons.Information, cancellationToken)
                        .ConfigureAwait(continueOnCapturedContext: false);
            }
            catch (Exception ex)
            {
                // Exceptions from the view-context step or the calculation are logged and shown,
                // and the method then returns normally.
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при расчете итогов", ex);
            }
        }

        /// <summary>
        /// Compares two saved forms. For each form it builds the cell values in the view context,
        /// then opens CompareTablesPresenter with both lists in a new tab titled with the two
        /// object names. Each cell loader returns null unless exactly two forms are given.
        /// </summary>
        private async Task DoOpenCompareValues(List<SavedFormOpenInfo> savedForms, CancellationToken cancellationToken)
        {
            try
            {
                var report1Cell = await TaskBuilder
                    .FromFunc(ct =>
                    {
                        // The first form's cells are loaded from savedForms[0], the second form's
                        // from savedForms[1].
                        if (savedForms.Count == 2)
                        {
                            var form = savedForms[0];

                            // Reads the template form's cell list, which is used only to collect
                            // the attribute ids to request.
                            var tfkJournal = this.SavedFormsCellsTasks.GetCells(DataSource, form.TemplateForm.Link, false);

                            // The request covers a single object, the task form's ObjectLink,
                            // across all attributes of the template.
                            var objectIds = new List<int>() { form.TaskForm.ObjectLink };
                            var attrsIds = new List<int>();
                            foreach(var c in tfkJournal)
                            {
                                attrsIds.Add(c.AttrLink);
                            }

                            // Fetches the stored cell data for that object and those attributes
                            // with CompleteState.Suggested.
                            var tfaJournal = this.CellDataTasks.GetObjectsCellsData(DataSource, form.TemplateForm.Link,
                                objectIds, attrsIds, CompleteState.Suggested, false);

                            // attrsIds is a separate list, so clearing the template cells after
                            // the fetch does not affect the ids already sent.
                            tfkJournal.Clear();

                            var cells = new List<IObjectCellValue>();
                            foreach (var attrObject in tfaJournal)
                            {
                                // Looks up each entry's key in the journal's primary-key index
                                // using this presenter's EqualityComparers, and takes the first
                                // match. An entry with no match is skipped and produces no cell.
                                var tfkItem = tfaJournal.PrimaryKeys.Select(attrObject.Key, this.EqualityComparers);
                                var tfa = tfkItem.Values.FirstOrDefault();
                                if (tfa != null)
                                {
                                    // Converts the stored value to text using
                                    // DataBaseValuesType.Char, with the entry's own value as the
                                    // third argument.
                                    string value = ObjectValuesStorageUtils.DataTypeConvert(tfa.Value, DataBaseValuesType.Char, attrObject.Value);
                                    // Builds a display cell of class RepOutputForms with
                                    // DataTypeLink -1 and no column or row sums. OriginCell keeps
                                    // the source attribute and object together with the task
                                    // form's organisation, publication, scheme and completion
                                    // state.
                                    var cv = new ObjectCellValue()
                                    {
                                        Key = new ObjectCellIdentifier(),

                                        ObjectLink = attrObject.Key.ObjectLink,
                                        AttrLink = attrObject.Key.AttrLink,
                                        ClassLink = ClassLinks.RepOutputForms,
                                        DataTypeLink = -1,
                                        IsCsums = false,
                                        IsRowSums = false,
                                        Value = value,
                                        OriginCell = new SvodCell()
                                        {
                                            ObjectLink = tfa.ObjectLink,
                                            AttrLink = tfa.AttrLink,
                                            FKOrgsLink = form.TaskForm.FKOrgsLink,
                                            TaskSchemeLink = form.TaskForm.TaskPublicationLink,
                                            FKScheme_Link = form.TaskForm.SchemeLink,
                                            CompleteState = tfa.CompleteState
                                        }
                                    };
                                    // A value starting with "#" makes the cell read-only. A null
                                    // value gives null from ?., which is not true, so the cell
                                    // stays editable.
                                    if (cv.Value?.StartsWith("#") == true)
                                        cv.ReadOnly = true;
                                    cells.Add(cv);
                                }
                            }
                            return cells;
                        }
                        // Any count other than two yields null for this report's cells.
                        return null;
                    }).
                    RunInViewContext<List<IObjectCellValue>>(ViewContext, "Загрузка значений...")
                    .ConfigureAwait(continueOnCapturedContext: false);

                // Repeats the first loader for savedForms[1], so the second list is built by the
                // same rules from the second form.
                var report2Cell = await TaskBuilder
                    .FromFunc(ct =>
                    {
                        if (savedForms.Count == 2)
                        {
                            var form = savedForms[1];

                            var tfkJournal = SavedFormsCellsTasks.GetCells(DataSource, form.TemplateForm.Link, false);

                            var objectIds = new List<int>() { form.TaskForm.ObjectLink };
                            var attrsIds = new List<int>();
                            foreach (var c in tfkJournal)
                            {
                                attrsIds.Add(c.AttrLink);
                            }

                            var tfaJournal = CellDataTasks.GetObjectsCellsData(DataSource, form.TemplateForm.Link,
                                objectIds, attrsIds, CompleteState.Suggested, false);

                            tfkJournal.Clear();

                            var cells = new List<IObjectCellValue>();
                            foreach (var attrObject in tfaJournal)
                            {
                                var tfkItem = tfaJournal.PrimaryKeys.Select(attrObject.Key, this.EqualityComparers);
                                var tfa = tfkItem.Values.FirstOrDefault();
                                if (tfa != null)
                                {
                                    string value = ObjectValuesStorageUtils.DataTypeConvert(tfa.Value, DataBaseValuesType.Char, attrObject.Value);
                                    var cv = new ObjectCellValue()
                                    {
                                        Key = new ObjectCellIdentifier(),

                                        ObjectLink = attrObject.Key.ObjectLink,
                                        AttrLink = attrObject.Key.AttrLink,
                                        ClassLink = ClassLinks.RepOutputForms,
                                        DataTypeLink = -1,
                                        IsCsums = false,
                                        IsRowSums = false,
                                        Value = value,
                                        OriginCell = new SvodCell()
                                        {
                                            ObjectLink = tfa.ObjectLink,
                                            AttrLink = tfa.AttrLink,
                                            FKOrgsLink = form.TaskForm.FKOrgsLink,
                                            TaskSchemeLink = form.TaskForm.TaskPublicationLink,
                                            FKScheme_Link = form.TaskForm.SchemeLink,
                                            CompleteState = tfa.CompleteState
                                        }
                                    };
                                    if (cv.Value?.StartsWith("#") == true)
                                        cv.ReadOnly = true;
                                    cells.Add(cv);
                                }
                            }
                            return cells;
                        }
                        return null;
                    }).
                    RunInViewContext<List<IObjectCellValue>>(ViewContext, "Загрузка значений...")
                    .ConfigureAwait(continueOnCapturedContext: false);

                // The presenter is obtained only after both cell lists are loaded, so the two
                // Initialize calls receive finished lists.
                var presenter = await ViewContext.ObtainPresenterAsync<CompareTablesPresenter>()
                    .ConfigureAwait(continueOnCapturedContext: false);

                presenter.InitializeReport1(report1Cell);
                presenter.InitializeReport2(report2Cell);
                // The comparison opens as a ProgramWindow frame.
                presenter.Context.FrameType = FrameType.ProgramWindow;

                // Example: object names "A" and "B" give the tab title "A -- B". This step indexes
                // savedForms[0] and savedForms[1] directly.
                var formNames = await TaskBuilder.FromCancellableFunc(ct => {
                    int objectLink1 = savedForms[0].TaskForm.ObjectLink;
                    int objectLink2 = savedForms[1].TaskForm.ObjectLink;

                    var obj1 = StructureTasks.ObjectName(DataSource, objectLink1);
                    var obj2 = StructureTasks.ObjectName(DataSource, objectLink2);

                    return $"{obj1} -- {obj2}";
                })
                    .RunInViewContext<string>(ViewContext);

                // The tab is added with the combined name as its title, and no further argument is
                // passed besides the token.
                await TabHelper.AddTabAsync(
                        ViewContext,
                        presenter,
                        formNames,
                        null,
                        cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);

                // Update runs after the tab has been added, with both reports already set.
                presenter.Update();
            }
            catch (Exception ex)
            {
                ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке значений", ex);
            }
        }

        /// <summary>
        /// Runs the inside KS check for the first selected row only. It acts only when that row has
        /// a "CONTEXT" entry holding a SavedFormCheckKSContext. A null or empty selection, a
        /// missing entry or a value of another type makes it return without doing anything.
        /// </summary>
        public async Task CopyResultSelectionAsync(DictionaryList selectedValues,
            CancellationToken cancellationToken)
        {
            if (selectedValues != null && selectedValues.Count > 0 &&
                selectedValues[0].TryGetValue("CONTEXT", out object internalCode) &&
                internalCode is SavedFormCheckKSContext context)
            {
                await this.SavedFormCheckKsTasks.CheckInsideKSAsync(this.DataSource, context, cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);
            }
        }

        /// <summary>
        /// Same guard as CopyResultSelectionAsync, but it calls CheckOutsideKSAsync. Only the first
        /// row's context is used, and any further selected rows are ignored.
        /// </summary>
        public async Task CopyLinkSelectionAsync(DictionaryList selectedValues,
            CancellationToken cancellationToken)
        {
            if (selectedValues != null && selectedValues.Count > 0 &&
                selectedValues[0].TryGetValue("CONTEXT", out object internalCode) &&
                internalCode is SavedFormCheckKSContext context)
            {
                await this.SavedFormCheckKsTasks.CheckOutsideKSAsync(this.DataSource, context, cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);
            }
        }
    }
}
