/*
 * Presenter for editing a database sync profile, whose model holds Description, Forms, Periods,
 * BudgetTree and Unidicts tables. Rows picked in selection dialogs are appended to Forms or
 * Unidicts unless a matching row already exists. On request from the view, the budget tree and the
 * universal dictionary are fetched in background commands and merged into the model. Save-button
 * handlers are attached to the tables after open and reload, and to BudgetTree and Unidicts after
 * their loads; all are detached before close. After a save with no error, an open sync options
 * list presenter is asked to reload.
 */
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.Dictionary.Abstract;
using Allabex.Svod.DomainModels.Schedule;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Validation;
using Allabex.Svod.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using Allabex.Svod.Views.UI.Schedule;
using System;
using System.Data;
using System.Linq;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
using Allabex.Core.DomainModels.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    public class DataBaseSyncProfilePresenter
        : BaseSvodSimplePresenter<IDataBaseSyncProfileView, DataBaseSyncProfileModel>
    {
        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            // Both load requests come from the view; UnsubscribeFromViewEvents detaches them
            // before the base, reversing this order.
            this.View.LoadBudgetTree += this.View_LoadBudgetTree;
            this.View.LoadUnidict += this.View_LoadUnidict;
        }

        public override void UnsubscribeFromViewEvents()
        {
            this.View.LoadBudgetTree -= this.View_LoadBudgetTree;
            this.View.LoadUnidict -= this.View_LoadUnidict;
            base.UnsubscribeFromViewEvents();
        }

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            // Maps the dialog's relation ID to the presenter that supplies values. Any other ID
            // opens a generic dictionary presenter keyed by that same ID.
            switch (selectingViewEventArgs.RelationID)
            {
                case "DICTIONARY_FORM_GROUP":
                    return new SelectablePresenterKey(typeof(ReportStructGroupsDictionaryPresenter), "DICTIONARY_FORM_GROUP");
                case "UNIDICT_TREE":
                    return new SelectablePresenterKey(typeof(UniDictTreePresenter));
                default:
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), selectingViewEventArgs.RelationID);
            }
        }

        public override void OnValuesSelected(
            object sender,
            DictionaryList selectedValues,
            BaseSelectModifyingContext modifyingContext)
        {
            string relationID = modifyingContext.RelationID;
            switch (relationID)
            {
                case "DICTIONARY_FORM_GROUP":
                    // The cast requires selectedValues to be a DataList of
                    // SerializableDictionary<string>; anything else throws InvalidCastException.
                    foreach (SerializableDictionary<string> selectedValue in (DataList<SerializableDictionary<string>>)selectedValues)
                    {
                        object obj = ((SerializableDictionary)selectedValue)["CODE"];
                        // Skips codes already in Forms. Single quotes are doubled for the
                        // DataTable filter, so a code O'K becomes [CODE_FORM] = 'O''K'.
                        if (this.SimpleModel.Forms.Select(String.Format("[{0}] = '{1}'", "CODE_FORM", Convert.ToString(obj).Replace("'", "''"))).Length == 0)
                        {
                            DataRow row = this.SimpleModel.Forms.NewRow();
                            // Each new row is tied to the profile being edited through its
                            // SyncProfileLink.
                            row["LINK_SYNC_PROFILE"] = SimpleModel.OutcomeIdentifier.SyncProfileLink;
                            row["CODE_FORM"] = ((SerializableDictionary)selectedValue)["CODE"];
                            row["NAME"] = ((SerializableDictionary)selectedValue)["NAME"];
                            this.SimpleModel.Forms.Rows.Add(row);
                            row.EndEdit();
                        }
                    }
                    break;
                case "UNIDICT_TREE":
                    foreach (SerializableDictionary<string> selectedValue in (DataList<SerializableDictionary<string>>)selectedValues)
                    {
                        Int32 linkDictionary = Convert.ToInt32(((SerializableDictionary)selectedValue)["LINK_DICTION"]);
                        // The filter is numeric and unquoted, so LINK_DICTION 15 gives
                        // [LINK_DICTION] = 15. A value Convert.ToInt32 cannot parse throws before
                        // any row is added.
                        if (this.SimpleModel.Unidicts.Select(String.Format("[{0}] = {1}", "LINK_DICTION", linkDictionary)).Length == 0)
                        {
                            DataRow row = this.SimpleModel.Unidicts.NewRow();
                            row["LINK_SYNC_PROFILE"] = SimpleModel.OutcomeIdentifier.SyncProfileLink;
                            row["LINK_DICTION"] = ((SerializableDictionary)selectedValue)["LINK_DICTION"];
                            row["CODE"] = ((SerializableDictionary)selectedValue)["CODE"];
                            row["NAME"] = ((SerializableDictionary)selectedValue)["NAME"];
                            row["NAME_SHORT"] = ((SerializableDictionary)selectedValue)["NAME_SHORT"];
                            this.SimpleModel.Unidicts.Rows.Add(row);
                            row.EndEdit();
                        }
                    }
                    break;
            }
            // Base processing runs after rows are added, for every relation ID, including those
            // that add nothing here.
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }

        public override void OnOpened(IViewState viewState)
        {
            base.OnOpened(viewState);
            // Handlers are attached only after the base has finished opening, and again on each
            // reload.
            this.AddHandlers();
        }

        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);
            this.AddHandlers();
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            // Reload is requested only for an SvodSaveResult with ErrorID 0. Base OnSaved runs
            // whatever the result.
            if (args.SaveResult is SvodSaveResult &&
                ((SvodSaveResult)args.SaveResult).ErrorID == 0)
                BaseDictionaryPresenterTemplate<IBaseDictionaryView, BaseDictionaryModel>.
                    TryReloadOpenedPresenter<BaseDictionaryPresenter, BaseDictionaryModel, IBaseDictionaryView>(
                    this.DataSource, "ID_DICTIONARY_DB_SYNC_OPTIONS_LIST");
            base.OnSaved(sender, args);
        }

        public override void OnClosed()
        {
            // Handlers are detached while the model tables are still reachable, before the base
            // closes.
            this.RemoveHandlers();
            base.OnClosed();
        }

        private void AddHandlers()
        {
            // Only these three tables get handlers here. BudgetTree and Unidicts get theirs in the
            // load callbacks once data has arrived.
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.Description);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.Forms);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.Periods);
        }

        private void RemoveHandlers()
        {
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.Description);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.Forms);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.Periods);
            // BudgetTree and Unidicts are removed here as well because their handlers were added after a load.
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.BudgetTree);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.Unidicts);
        }

        void View_LoadBudgetTree(
            IDataBaseSyncProfileView sender,
            EditBaseDictionaryEntityArgs args)
        {
            // The same model validation gates both loads. If it fails, a warning is shown and
            // nothing is fetched.
            ObjectValidateResult validateResult = this.SimpleModel.ValidateLoadBudgetTreeEvent();
            if (!validateResult.IsValid)
            {
                ChooseBox.Show(validateResult.GetMessageForChooseBox(), "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                return;
            }
            // The flag is captured before loading so OnCompleted can put the view's edit state
            // back to what it was before the tree was replaced.
            bool hasChanges = this.View.HaveChanges;
            this.BeginBackgroundCommand(
               "Загрузка дерева организаций и бюджетов...",
               BghInViewContextBuilder.FromBackgroundCommand(
                   (BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                   {
                       // History is fetched once and kept on the model; later loads reuse it.
                       if (this.SimpleModel.BudgetTreeHistory == null)
                           this.SimpleModel.BudgetTreeHistory = LoadDataModel2.GetDBSyncProfileBudgetTreeHistory(bgHandler, this.SimpleModel.OutcomeIdentifier.SyncProfileLink, this.DataSource.ToLoadDataContext());
                       // A link of 0 means no history entry was chosen. It is resolved to the
                       // entry for today and written back into args, so AfterLoadBudgetTree
                       // receives the resolved link.
                       if (args.Link == 0 && this.SimpleModel.BudgetTreeHistory != null)
                           args.Link = BudgetHierarchyModel2.GetHistoryLink(this.SimpleModel.BudgetTreeHistory, DateTime.Today);
                       // If no positive link results, the tree is left as is, but OnCompleted
                       // still runs.
                       if (args.Link > 0)
                       {
                           DataTable budgetTree = LoadDataModel2.GetDBSyncProfileBudgetTree(bgHandler, this.SimpleModel.OutcomeIdentifier.SyncProfileLink, args.Link, this.DataSource.ToLoadDataContext());
                           // Clearing first makes the merge a full replacement. Columns absent
                           // from the model's schema are dropped by MissingSchemaAction.Ignore.
                           this.SimpleModel.BudgetTree.Clear();
                           this.SimpleModel.BudgetTree.Merge(budgetTree, true, MissingSchemaAction.Ignore);
                       }
                       // The command produces no result value; returning true reports success to
                       // the background handler.
                       result = null;
                       return true;
                   })).OnCompleted(
                   (OnCompletedCommand)((object s, CompleteState e) =>
                   {
                       // Runs after the background work ends, restoring the pre-load edit state
                       // before the view refreshes the tree.
                       this.View.SetEditState(hasChanges);
                       this.View.AfterLoadBudgetTree(args);
                       // BudgetTree edits start enabling saving only from this point.
                       BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.BudgetTree);
                   })
                   ).OnFailed(
                   (OnFailedCommand)((object s, Exception e) =>
                   {
                       // A failed fetch shows a warning with the exception message, suggesting
                       // connection settings may be wrong. Neither the view nor the handlers are
                       // touched.
                       ChooseBox.Show(String.Format(
                           "Ошибка при получении дерева организаций и бюджетов: " +
                           "возможно неверно указаны сервер/база данных/логин/пароль: {0}", e.Message),
                           "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                   }
                   )));
        }

        private void View_LoadUnidict(IDataBaseSyncProfileView sender, EventArgs args)
        {
            ObjectValidateResult validateResult = this.SimpleModel.ValidateLoadBudgetTreeEvent();
            if (!validateResult.IsValid)
            {
                ChooseBox.Show(validateResult.GetMessageForChooseBox(), "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                return;
            }
            // Loads at most once. Any existing rows, including ones added through the selection
            // dialog, prevent a fetch.
            if (this.SimpleModel.Unidicts.Rows.Count > 0)
                return;
            this.BeginBackgroundCommand(
               "Загрузка универсального справочника...",
               BghInViewContextBuilder.FromBackgroundCommand(
                   (BackgroundCommand)((IBackgroundHandler bgHandler, out object result, object[] parameters) => 
                   {
                       DataTable unidicts = LoadDataModel2.GetDBSyncProfileUnidicts(bgHandler, this.SimpleModel.OutcomeIdentifier.SyncProfileLink, this.DataSource.ToLoadDataContext());
                       // No Clear is needed because the check above guarantees the table is empty.
                       this.SimpleModel.Unidicts.Merge(unidicts, true, MissingSchemaAction.Ignore);
                       result = null;
                       return true;
                   } )).OnCompleted(
                   (OnCompletedCommand)((object s, CompleteState e) =>
                   {
                       // Handlers are attached only after the view has shown the loaded
                       // dictionary, so the merge itself does not count as a user edit.
                       this.View.AfterLoadUniDict();
                       BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.Unidicts);
                   })
                   ).OnFailed(
                   (OnFailedCommand)((object s, Exception e) =>
                   {
                       ChooseBox.Show(String.Format(
                           "Ошибка при получении универсального справочника: " +
                           "возможно неверно указаны сервер/база данных/логин/пароль: {0}", e.Message),
                           "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                   }
                   )));
        }
    }
}
