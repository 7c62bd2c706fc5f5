/*
 * Drives the show-list step of a saved-form import. Chosen files are analysed in the background,
 * and the resulting DataSets are stored on the view. Selected rows then load dictionaries in the
 * background, and the resulting EodOutcome goes to the import presenter. For the BUDGET_HIERARCHY
 * relation it opens the budget hierarchy presenter. When values come back, it writes organization
 * and budget links, names and GUIDs into the edited row and into the matching task row of the
 * view's ExtData. Handlers are attached in SubscribeToViewEvents and removed in
 * UnsubscribeFromViewEvents.
 */
using System;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainModels;
using Allabex.Core.EOD;
using Allabex.Core.EOD.DomainControllers.Presenters;
using Allabex.Core.EOD.Models;
using Allabex.Core.Extensions;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Events.EOD;
using Allabex.Svod.DomainModels.Report;
using Allabex.Svod.Views.UI.EOD;
using Allabex.Svod.DomainModels.EOD.SavedForm.Import;

namespace Allabex.Svod.DomainPresenters.Presenters.EOD.SavedForm.Import
{
    [EODScriprtBrick("show-list", "urn:allabex:svod:eod:transform")]
    public class SavedFormImportShowListPresenter: BaseSvodSimplePresenter<IShowListView, 
        SavedFormImportShowListModel>
    {
        public SavedFormImportShowListPresenter(SavedFormImportShowListModel model)
            : base(model)
        {
        }

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();

            // Both handlers are removed again in UnsubscribeFromViewEvents; a handler added here
            // but not removed there would keep the view holding a reference to this presenter.
            View.FileSelect += OnFileSelect;

            View.Import += OnImport;            
        }

        public override void UnsubscribeFromViewEvents()
        {
            base.UnsubscribeFromViewEvents();

            View.FileSelect -= OnFileSelect;
            View.Import -= OnImport;            
        }

        private void OnImport(IShowListView sender, Svod.Views.UI.EOD.ImportEventArgs args)
        {
            // Runs SimpleModel.GetDictionaries in the background. The builder receives the
            // selected rows copied into a list and the event's ExtData, and progress goes through
            // OnProgress.
            BeginBackgroundCommand("Загрузка справочников и схем данных для выбранных отчетов",
                new BackgroundHandlerInViewContextBuilder(new BackgroundCommand(this.SimpleModel.GetDictionaries), 
                    args.SelectedRows.ToList(), args.ExtData)
                    .OnCompleted(delegate(object sender2, CompleteState completeState)
                    {
                        // Only a successful run moves on; any other state does nothing, so the
                        // import stays at this step.
                        if (completeState == CompleteState.Success)
                        {
                            // The handler's Result must be an EodOutcome here; a result of another
                            // type makes the cast throw.
                            var eodOutcome = (EodOutcome)((IBackgroundHandler)sender2).Result;
                            this.DoNextBrick(eodOutcome, this.SimpleModel);
                        }
                    })
                    .OnProgress(OnProgress));
        }

        /// <summary>
        /// Hands the outcome to the import presenter and starts its next step in the host container
        /// of this step's view context.
        /// </summary>
        private void DoNextBrick(EodOutcome eodOutcome, SavedFormImportShowListModel outcomeInfo)
        {
            var importPresenter = this.ResolveSimplePresenter<SavedFormImportPresenter>();

            var Model = importPresenter.SimpleModel;

            // If the import presenter has no model, the outcome is dropped and no next step
            // starts.
            if (Model != null)
            {
                Model.Outcome = eodOutcome;

                importPresenter.DoNextBrick(ViewContext.HostContainer,
                    new Core.Views.Events.EOD.ProcessBrickEventArgs());                
            }
        }

        /// <summary>
        /// Analyses the chosen files in the background through SimpleModel.Analyze.
        /// OnValuesSelected later looks up task rows in View.ExtData by LINK_TASK.
        /// </summary>
        private void OnFileSelect(IShowListView sender, FileSelectEventArgs args)
        {
            BeginBackgroundCommand("Анализ файлов...",
                new BackgroundHandlerInViewContextBuilder(new BackgroundCommand(this.SimpleModel.Analyze), args.Files)
                    .OnCompleted(delegate(object sender2, CompleteState completeState)
                    {
                        if (completeState == CompleteState.Success)
                        {
                            // Any state other than Success skips StoreExtData, so earlier stored
                            // data is not replaced.
                            View.StoreExtData((SerializableDictionary<int, DataSet>)((IBackgroundHandler)sender2).Result);
                        }
                    })
                    .OnProgress(OnProgress));
        }

        /// <summary>
        /// Maps the BUDGET_HIERARCHY relation to the budget hierarchy presenter; any other relation
        /// ID falls back to the base lookup.
        /// </summary>
        public override Core.DomainControllers.Abstract.Select.SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            switch (selectingViewArgs.RelationID)
            {
                case "BUDGET_HIERARCHY":
                    return new PresenterKey(typeof(Presenters.BudgetHierarchy.BudgetHierarchyPresenter));                    
            }

            return base.GetSelectablePresenterKey(selectingViewArgs);
        }

        /// <summary>
        /// For BUDGET_HIERARCHY this fills in the edited row and the linked task row; other
        /// relation IDs change nothing here before the view is notified.
        /// </summary>
        public override void OnValuesSelected(object sender, 
            DictionaryList selectedValues, 
            BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                case "BUDGET_HIERARCHY":
                    {
                        // The edited row comes from the modifying context and must be a DataRow.
                        // Its table may lack R_TASK_ID or LINK_TASK, which every read below checks
                        // for first.
                        var savedRow = (DataRow)modifyingContext.Current;
                        // The task link is read only when the column exists and holds a value.
                        var linkTask = savedRow.Table.Columns.Contains("LINK_TASK") &&
                            !savedRow["LINK_TASK"].IsNullOrDBNullOrEmpty()
                            ? (int?)(int)savedRow["LINK_TASK"]
                            : null;
                        
                        DataRow taskRow = null;
                        var sel = string.Empty;

                        // Builds a DataTable.Select filter from whichever task keys are present.
                        // With R_TASK_ID 5 and LINK_TASK 12 it becomes "[R_TASK_ID] = 5 OR
                        // [LINK_TASK] = 12". With only LINK_TASK 12 it is "[LINK_TASK] = 12". With
                        // neither, it stays empty and no task row is searched.
                        if(savedRow.Table.Columns.Contains("R_TASK_ID") &&
                            !savedRow["R_TASK_ID"].IsNullOrDBNullOrEmpty())
                        {
                            sel = string.Format("[R_TASK_ID] = {0}", savedRow["R_TASK_ID"]);
                        }

                        if (savedRow.Table.Columns.Contains("LINK_TASK") &&
                            !savedRow["LINK_TASK"].IsNullOrDBNullOrEmpty())
                        {
                            if (string.IsNullOrEmpty(sel))
                            {
                                sel = string.Format("[LINK_TASK] = {0}", savedRow["LINK_TASK"]);
                            }
                            else
                            {
                                sel += string.Format(" OR [LINK_TASK] = {0}", savedRow["LINK_TASK"]);
                            }                            
                        }

                        // The task row is searched only when a filter exists and ExtData holds a
                        // DataSet under the LINK_TASK value. That DataSet must contain an R_TASK
                        // table, and the first of several matches is used.
                        if(!string.IsNullOrEmpty(sel) && linkTask.HasValue && this.View.ExtData != null && this.View.ExtData.ContainsKey(linkTask.Value))
                        {
                            var extData = this.View.ExtData[linkTask.Value];
                            var taskTable = extData.Tables["R_TASK"];

                            var rows = taskTable.Select(sel);

                            if(rows.Length > 0)
                            {
                                taskRow = rows[0];
                            }
                        }

                        // Only the first selected value is read; it must be a
                        // SerializableDictionary<string> that holds both LINK_ORGANIZATION and
                        // LINK_BUDGET.
                        savedRow["LINK_ORGANIZATION"] =
                            ((SerializableDictionary<string>)selectedValues.First())["LINK_ORGANIZATION"];

                        savedRow["LINK_BUDGET"] =
                            ((SerializableDictionary<string>)selectedValues.First())["LINK_BUDGET"];

                        // Names and GUIDs come from the DICTIONARY_BUDG and DICTIONARY_UCHR tables
                        // of the model's Outcome data, so both tables must be present.
                        var dataTables = this.SimpleModel.Outcome.Data.Tables;

                        var dt = dataTables["DICTIONARY_BUDG"];

                        // The link is inserted into the filter unquoted, so LINK_BUDGET 7 gives
                        // "LINK_BUDGET=7". The first match supplies a "CODE - NAME" text and its
                        // GUID. No match clears both to DBNull, so stale values from an earlier
                        // choice are not left behind.
                        var rows2 = dt.Select(string.Format("LINK_BUDGET={0}", savedRow["LINK_BUDGET"]));

                        if(rows2.Length > 0)
                        {
                            savedRow["BUDGET_NAME"] = string.Format("{0} - {1}",
                                rows2[0]["CODE"], rows2[0]["NAME"]);

                            savedRow["GUID_BUDGET"] = rows2[0]["GUID"];
                        }
                        else
                        {
                            savedRow["BUDGET_NAME"] = DBNull.Value;
                            savedRow["GUID_BUDGET"] = DBNull.Value;
                        }

                        dt = dataTables["DICTIONARY_UCHR"];

                        // The organization is resolved the same way, and again no match clears
                        // both the name and the GUID.
                        var rows3 = dt.Select(string.Format("LINK_ORGANIZATION={0}", savedRow["LINK_ORGANIZATION"]));

                        if (rows3.Length > 0)
                        {
                            savedRow["ORGANIZATION_NAME"] = string.Format("{0} - {1}",
                                rows3[0]["CODE"], rows3[0]["NAME"]);

                            savedRow["GUID_ORGANIZATION"] = rows3[0]["GUID"];
                        }
                        else
                        {
                            savedRow["ORGANIZATION_NAME"] = DBNull.Value;
                            savedRow["GUID_ORGANIZATION"] = DBNull.Value;
                        }                      

                        // The saved row's edit is committed first; its final budget and
                        // organization GUIDs are then copied to the task row, which is committed
                        // the same way.
                        savedRow.EndEdit();

                        if(taskRow != null)
                        {
                            taskRow["GUID_BUDGET"] = savedRow["GUID_BUDGET"];
                            taskRow["GUID_ORGANIZATION"] = savedRow["GUID_ORGANIZATION"];

                            taskRow.EndEdit();
                        }
                    }
                    break;
            }

            // Called for every relation after any row changes, so the view receives the updated
            // row together with the model.
            this.View.Selected(sender, selectedValues, modifyingContext, this.SimpleModel);
        }
    }
}
