/*
 * Edits one schedule, whose description, periods, users, forms and budget tree are tables of the
 * model. OpenSchedule builds an identifier from the schedule link and opens a resolved presenter.
 * Users and form groups are picked through child presenters chosen by relation ID, and
 * OnValuesSelected appends only the rows not already present. Save-button handlers are attached to
 * the five tables after opening or reloading, and detached before closing or reloading. When the
 * view asks for a budget hierarchy version, the version list and tree are loaded in the
 * background, budgets the schedule already holds are marked, and everything is handed back to the
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Models;
using Allabex.Svod.DomainModels.Schedule;
using Allabex.Svod.Views.UI.Schedule;
using Allabex.Core.Data;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Schedule;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.Views.ViewStates;
using Allabex.Core.DomainModels;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Core.Views.Events;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using System.Data;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.Utils.Utils;

namespace Allabex.Svod.DomainPresenters.Presenters.Schedule
{
    public class ScheduleEditPresenter : BaseSvodSimplePresenter<IScheduleEditView, ScheduleEditModel>
    {
        #region Жизненный цикл презентера

        public override void SubscribeToViewEvents()
        {
            base.SubscribeToViewEvents();
            // Attached after the base subscriptions and detached before them in
            // UnsubscribeFromViewEvents, so the two methods mirror each other.
            View.LoadBudgetHierarchyVersion += View_LoadBudgetHierarchyVersion;
        }

        public override void UnsubscribeFromViewEvents()
        {
            View.LoadBudgetHierarchyVersion -= View_LoadBudgetHierarchyVersion;
            base.UnsubscribeFromViewEvents();
        }

        #endregion

        #region Методы открытия

        /// <summary>
        /// Открывает редактирование расписания
        /// </summary>
        /// <param name="dataSource">Источник данных</param>
        /// <param name="scheduleLink">Ссылка на расписание</param>
        public static void OpenSchedule(DataSource dataSource, int scheduleLink)
        {
            // Static entry point: the presenter is resolved from the data source and an identifier
            // carrying only the schedule link, then BeginOpen starts opening it.
            var identifier = new ScheduleEditIdentifier
            {
                ScheduleLink = scheduleLink
            };

            var presenter = DomainProvider.ResolvePresenter<ScheduleEditPresenter>(dataSource, identifier);
            presenter.BeginOpen();
        }

        #endregion

        #region Методы дочерних презентеров

        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // The relation IDs handled here are the same two that OnValuesSelected treats
            // specially. Users are picked from a dictionary presenter and form groups from a tree
            // presenter; any other ID falls back to the base lookup.
            switch (selectingViewArgs.RelationID)
            {
                case "USERS":
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), "USERS");

                case "DICTIONARY_FORM_GROUP":
                    return new SelectablePresenterKey(typeof(BaseTreePresenter), "DICTIONARY_FORM_GROUP");
            }

            return base.GetSelectablePresenterKey(selectingViewArgs);
        }

        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            switch (modifyingContext.RelationID)
            {
                // Для пользователей, проводящих расписания мы добавляем только новых
                case "USERS":
                    foreach (SerializableDictionary<string> values in selectedValues)
                    {
                        // The selected link is converted to int and used in a DataTable filter,
                        // e.g. LINK_USER 42 gives "[LINK_USER] = 42". Any match means the user is
                        // already attached, and the value is skipped.
                        var LINK_USER = Convert.ToInt32(values["LINK_USER"]);
                        var filterRows = SimpleModel.ScheduleUsers.Select(string.Format("[{0}] = {1}", "LINK_USER", LINK_USER));

                        // Добавляем пользователя, если его там ещё нет
                        if (filterRows.Length == 0)
                        {
                            var row = SimpleModel.ScheduleUsers.NewRow();

                            // LINK_TIMING ties the row to the schedule. It is set before the copy
                            // loop, so a LINK_TIMING key in the selected values would overwrite
                            // it; keys with no matching column are ignored.
                            row["LINK_TIMING"] = SimpleModel.Identifier.ScheduleLink;
                            foreach (var keyValue in values)
                                if (row.Table.Columns.Contains(keyValue.Key))
                                    row[keyValue.Key] = keyValue.Value;

                            // Each row is added before the next selected value is checked, so a
                            // user that appears twice in one selection is still added only once.
                            SimpleModel.ScheduleUsers.Rows.Add(row);
                        }
                    }
                    // Returning here keeps base.OnValuesSelected from handling the same relation
                    // again.
                    return;

                // Для форм, представляемых в расписание мы добавляем только новые
                case "DICTIONARY_FORM_GROUP":
                    foreach (SerializableDictionary<string> values in selectedValues)
                    {
                        var LINK_FORM = Convert.ToInt32(values["LINK_FORM"]);
                        // Same duplicate check as for users, keyed on LINK_FORM, e.g. LINK_FORM 7
                        // filters with "[LINK_FORM] = 7".
                        var filterRows = SimpleModel.ScheduleForms.Select(string.Format("[{0}] = {1}", "LINK_FORM", LINK_FORM));

                        // Добавляем форму, если её там ещё нет
                        if (filterRows.Length == 0)
                        {
                            var row = SimpleModel.ScheduleForms.NewRow();

                            // Filled exactly like a user row: the schedule link first, then the
                            // selected values whose keys are columns of ScheduleForms.
                            row["LINK_TIMING"] = SimpleModel.Identifier.ScheduleLink;
                            foreach (var keyValue in values)
                                if (row.Table.Columns.Contains(keyValue.Key))
                                    row[keyValue.Key] = keyValue.Value;

                            SimpleModel.ScheduleForms.Rows.Add(row);
                        }
                    }
                    return;
            }
            
            // Relation IDs other than USERS and DICTIONARY_FORM_GROUP are left to the base
            // presenter.
            base.OnValuesSelected(sender, selectedValues, modifyingContext);
        }

        #endregion

        #region События модели

        public override void OnOpened(IViewState viewState)
        {
            base.OnOpened(viewState);
            // Each attach here is paired with a detach in OnClosing or OnReloading, so handlers do
            // not pile up on the tables across reloads.
            AddSaveButtonHandler();
        }

        public override void OnClosing()
        {
            RemoveSaveButtonHandler();
            base.OnClosing();
        }

        public override bool OnReloading()
        {
            // Handlers are detached before the base reload and reattached in OnReloaded, so each
            // attach matches exactly one detach.
            RemoveSaveButtonHandler();
            return base.OnReloading();
        }

        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);
            AddSaveButtonHandler();
        }

        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            SvodSaveResult saveResult = args.SaveResult as SvodSaveResult;
            // Only an SvodSaveResult with ErrorID 0 counts as success. In that case, an already
            // opened dictionary presenter for this entity is asked to reload before the base save
            // handling runs.
            if (saveResult != null && saveResult.ErrorID == 0)
                Dictionary.Abstract.BaseDictionaryPresenterTemplate<IBaseDictionaryView2, DomainModels.Dictionary.BaseDictionaryModel2>.TryReloadOpenedPresenter(DataSource, SimpleModel.EntityID.Value);

            base.OnSaved(sender, args);
        }

        /// <summary>
        /// Добавляет обработчики, необходимые для функционирования кнопки "Сохранить"
        /// </summary>
        private void AddSaveButtonHandler()
        {
            // Covers the same five tables as RemoveSaveButtonHandler, so a table added to the
            // model must be added to both lists.
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.ScheduleDescription);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.SchedulePeriods);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.ScheduleUsers);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.ScheduleForms);
            BaseSvodPresenterUtils.AddSaveButtonHandler(View, SimpleModel.ScheduleBudgetTree);
        }

        /// <summary>
        /// Удаляет обработчики, необходимые для функционирования кнопки "Сохранить"
        /// </summary>
        private void RemoveSaveButtonHandler()
        {
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.ScheduleDescription);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.SchedulePeriods);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.ScheduleUsers);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.ScheduleForms);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(View, SimpleModel.ScheduleBudgetTree);
        }

        #endregion

        #region События View

        private void View_LoadBudgetHierarchyVersion(IScheduleEditView sender, LoadBudgetHierarchyVersionEventArgs args)
        {
            // The background lambda captures versions, tree and versionLink, and OnCompleted reads
            // them again. The view therefore receives whatever the background step resolved,
            // including a versionLink replaced by the latest one.
            DataTable versions = null;
            DataTable tree = null;
            int versionLink = args.VersionLink;
            
            this.BeginBackgroundCommand(
                "Загрузка дерева организаций и бюджетов...",
                new BackgroundHandlerInViewContextBuilder(
                    (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                    {
                        result = null;

                        // The version list is loaded on every request. It supplies the date for
                        // the chosen version and is also passed back to the view.
                        versions = LoadDataModel.GetBudgetTreeVersionsList(DataSource, null);

                        DateTime? date = null;
                        // A VersionLink of 0 means no version was chosen, so the row with the
                        // latest DATE supplies both LINK_HISTORY and the date. With an empty
                        // version list, date stays null and versionLink stays 0.
                        if (versionLink == 0)
                        {
                            // Берём последнюю версию
                            if (versions.Rows.Count > 0)
                            {
                                // An empty filter returns all rows sorted by DATE descending, so
                                // First is the latest one. The Rows.Count check above keeps First
                                // from throwing on an empty list.
                                var lastRow = versions.Select(string.Empty, "[DATE] DESC").First();
                                versionLink = (int)lastRow["LINK_HISTORY"];
                                date = (DateTime)lastRow["DATE"];
                            }
                        }
                        else
                        {
                            // For an explicit version, its date is looked up by LINK_HISTORY. If
                            // the link is not in the list, date stays null and no tree is loaded,
                            // while versionLink keeps the requested value.
                            var filterRows = versions.Select(string.Format("[{0}] = {1}", "LINK_HISTORY", versionLink));
                            if (filterRows.Length > 0)
                                date = (DateTime)filterRows[0]["DATE"];
                        }

                        if (date.HasValue)
                        {
                            // The tree is loaded only when a date was found; the organizations
                            // dictionary used to configure it is fetched for that date.
                            tree = LoadDataModel.GetBudgetTreeVersionAdmin(DataSource, versionLink, null);
                            tree = BudgetHierarchyModel2.ConfigureVersionsTable(
                                DataSource,
                                tree,
                                LoadDataModel.GetBudgetsDictionary(DataSource, null),
                                LoadDataModel.GetOrganizationsDictionary(DataSource, date, null),
                                LoadDataModel.GetOrganizationsTypesDictionary(DataSource, null));
                        }

                        // If no date was found, the tree is still null and there is nothing to mark.
                        if (tree == null)
                            return true;
                        // CHECKED marks which budget-and-organization rows of the tree already
                        // belong to the schedule's budget tree.
                        DataSetUtils.AddColumn(tree, "CHECKED", typeof(bool));

                        #region Отметить уже выбранные бюджеты

                        foreach (DataRow row in tree.Rows)
                        {
                            // Defaults to false, so rows lacking a budget or an organization stay
                            // unchecked.
                            row["CHECKED"] = false;

                            // Both links must be present. For example, LINK_BUDGET 12 with
                            // LINK_ORGANIZATION 5 filters ScheduleBudgetTree with
                            // "[LINK_BUDGET]=12 AND [LINK_ORGANIZATION]=5", and any match sets
                            // CHECKED to true.
                            if (!Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(row["LINK_BUDGET"]) &&
                                !Allabex.Core.Utils.Utils.IsNullOrDBNullOrEmpty(row["LINK_ORGANIZATION"]))
                            {
                                // Находим, состоит ли бюджет в расписании
                                int count = this.SimpleModel.ScheduleBudgetTree.Select(
                                    string.Format("[{0}]={1} AND [{2}]={3}", "LINK_BUDGET", row["LINK_BUDGET"],
                                    "LINK_ORGANIZATION", row["LINK_ORGANIZATION"])).Length;

                                row["CHECKED"] = (count > 0);
                            }

                            row.EndEdit();
                        }

                        #endregion
                        
                        // No result is returned; the data reach the view only through the captured
                        // variables passed to AfterLoadBudgetTree.
                        return true;
                    }
                )
                .OnCompleted((object s2, CompleteState e2) => { sender.AfterLoadBudgetTree(versions, tree, versionLink); })
                .OnFailed((object s3, Exception e3) => { ErrorHelper.ShowAndLogError(e3.Message, e3); })
            );
        }
        
        #endregion
    }
}
