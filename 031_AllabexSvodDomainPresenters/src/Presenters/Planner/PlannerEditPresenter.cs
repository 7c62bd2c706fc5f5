/*
 * Drives the form for editing one planner task: it answers the view's load and check requests and
 * fills the model's task tables from dictionary selections. Each handler follows the same pattern:
 * a work delegate passed to BeginBackgroundCommand reads or changes SimpleModel tables and writes
 * captured locals, and the completion callback passes those locals back to the view. Selections
 * from dictionary forms arrive through OnValuesSelected, keyed by the relation ID that
 * GetSelectablePresenterKey uses to choose the dictionary presenter. The save-button handlers for
 * six task tables are attached after opening or reloading and detached before closing or
 * reloading, so each attach is matched by a detach.
 */
namespace Allabex.Svod.DomainPresenters.Presenters.Planner
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using Allabex.Core.Collections;
    using Allabex.Core.DomainControllers.Abstract.Multithreading;
    using Allabex.Core.DomainControllers.Abstract.Select;
    using Allabex.Core.DomainModels.Abstract;
    using Allabex.Core.Identifiers;
    using Allabex.Core.Multithreading;
    using Allabex.Core.Utils;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Views.ViewStates;
    using Allabex.Svod.DomainModels.Abstract;
    using Allabex.Svod.DomainModels.BudgetHierarchy;
    using Allabex.Svod.DomainModels.Dictionary.Abstract;
    using Allabex.Svod.DomainModels.Planner;
    using Allabex.Svod.DomainModels.Tasks;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
    using Allabex.Svod.DomainPresenters.Presenters.Dictionary.UniDict;
    using Allabex.Svod.Utils;
    using Allabex.Svod.Utils.Constants;
    using Allabex.Svod.Utils.Structures;
    using Allabex.Svod.Utils.Structures.Dictionary.SystemDictions;
    using Allabex.Svod.Utils.Utils;
    using Allabex.Svod.Utils.Validation;
    using Allabex.Svod.Views.UI.BudgetHierarchy;
    using Allabex.Svod.Views.UI.Dictionary.Abstract;
    using Allabex.Svod.Views.UI.Planner;

    /// <summary>
    /// Презентер формы редактирования работы в задачнике
    /// </summary>
    public class PlannerEditPresenter : BaseSvodSimplePresenter<IPlannerEditView, PlannerEditModel>
    {
        /// <summary>
        /// Подписка на события вьюхи
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            // The base subscriptions are made first and removed last in UnsubscribeFromViewEvents,
            // so the base wiring surrounds this presenter's five handlers.
            base.SubscribeToViewEvents();
            View.LoadUserList += this.View_LoadUserList;
            View.LoadBudgetHierarchyVersion += this.View_LoadBudgetHierarchyVersion;
            View.LoadFormDefaultAttributes += this.View_LoadFormDefaultAttributes;
            View.LoadFormGroupKS += this.View_LoadFormGroupKS;
            View.CheckBeforeSave += this.View_CheckBeforeSave;
        }

        /// <summary>
        /// Отписка от событий вьюхи
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            // Detaches the same five handlers attached in SubscribeToViewEvents; a handler added
            // there without a matching removal here would stay attached to the view.
            View.LoadUserList -= this.View_LoadUserList;
            View.LoadBudgetHierarchyVersion -= this.View_LoadBudgetHierarchyVersion;
            View.LoadFormDefaultAttributes -= this.View_LoadFormDefaultAttributes;
            View.LoadFormGroupKS -= this.View_LoadFormGroupKS;
            View.CheckBeforeSave -= this.View_CheckBeforeSave;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Возвращает ключи к презентерам для создания формы словаря
        /// </summary>
        /// <param name="selectingViewArgs"> The selecting View Args. </param>
        /// <returns>Возвращает ключ к презентеру</returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // The relation ID picks the dictionary presenter and must match a case label in
            // OnValuesSelected, which routes the chosen rows back by the same ID.
            switch (selectingViewArgs.RelationID)
            {
                case "DICTIONARY_FORM_GROUP":
                    return new SelectablePresenterKey(typeof(ReportStructGroupsDictionaryPresenter), "DICTIONARY_FORM_GROUP");
                case "UNIDICT_SELECT":
                    return new SelectablePresenterKey(typeof(UniDictItemSelectPresenter));
                default:
                    // Any other relation ID opens the generic dictionary presenter with the ID as
                    // its key, and its selection falls through to the base OnValuesSelected.
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), selectingViewArgs.RelationID);
            }
        }

        /// <summary>
        /// Обработчик выбранного значения
        /// </summary>
        /// <param name="sender">Параметр sender.</param>
        /// <param name="selectedValues">Выбранные записи из словаря</param>
        /// <param name="modifyingContext">The Modifying Context.</param>/// 
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // The two known relation IDs change task tables here; every other ID goes to the base
            // handler.
            switch (modifyingContext.RelationID)
            {
                case "DICTIONARY_FORM_GROUP":
                    {
                        // Collects the new form rows so the background step can finish only those
                        // rows and leave the forms already in the task untouched.
                        List<DataRow> formRows = new List<DataRow>();
                        // Keeps the link of the last row created; it stays null when nothing was
                        // selected, and BuildFormsTree receives it when the background work
                        // completes.
                        int? link = null;

                        foreach (var value in (List<SerializableDictionary<string>>)selectedValues)
                        {
                            // Each selected dictionary record becomes one new ScheduleForms row
                            // linked to the current schedule.
                            DataRow row = SimpleModel.ScheduleForms.NewRow();
                            row["LINK_TIMING"] = SimpleModel.OutcomeIdentifier.ScheduleLink;
                            // A new row has no stored link yet, so it gets one from
                            // SvodConstants.GetFakeLink.
                            link = SvodConstants.GetFakeLink();
                            row["LINK"] = link.Value;

                            // Copies only the keys that name an existing column and ignores the
                            // rest; a key named like a column set above overwrites that value.
                            foreach (var name in value)
                            {
                                if (row.Table.Columns.Contains(name.Key))
                                {
                                    row[name.Key] = name.Value;
                                }
                            }

                            SimpleModel.ScheduleForms.Rows.Add(row);
                            // Closes any pending edit so the added row's values are final before
                            // the background step reads them.
                            row.EndEdit();

                            formRows.Add(row);
                        }

                        // The second pass needs data loads, so it runs as a background command
                        // over the rows just added.
                        BeginBackgroundCommand(
                            "Настройка...",
                            BghInViewContextBuilder
                                .FromBackgroundCommand(
                                    (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                                    {
                                        result = null;

                                        foreach (DataRow formRow in formRows)
                                        {
                                            // LINK_FORM comes from the copied dictionary values,
                                            // so the selection must supply it; Convert.ToInt32
                                            // throws on a missing or DBNull value.
                                            int formLink = Convert.ToInt32(formRow["LINK_FORM"]);

                                            var dTask = LoadDataModel2.GetFormTaskAttributes(bghandler, formLink, new LoadDataContext2(DataSource, false));
                                            // HAS_ATTRIBUTES is true when the form has at least
                                            // one task attribute, for example 3 rows gives true
                                            // and 0 rows gives false.
                                            formRow["HAS_ATTRIBUTES"] = dTask.Rows.Count > 0;

                                            // ReadAutoFillKS must run before the AutofillForms
                                            // lookup below, because the lookup looks for rows of
                                            // this form in that table.
                                            SimpleModel.ReadAutoFillKS(bghandler, formLink);

                                            DataRow[] pForm = SimpleModel.AutofillForms.Select("{0}={1}".FormatStr("LINK_FORM", formLink));
                                            // HAS_GROUPS is true when AutofillForms holds any row
                                            // whose LINK_FORM equals this form's link.
                                            formRow["HAS_GROUPS"] = pForm.Length != 0;
                                            formRow.EndEdit();
                                        }

                                        return true;
                                    })
                                .OnCompleted(
                                    (s3, e3) =>
                                    {
                                        // This callback does not check the completion state and
                                        // rebuilds the tree with the last new form link.
                                        View.BuildFormsTree(link);
                                    })
                                .OnFailed(
                                    (object s3, Exception e3) =>
                                        DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при настройке формы", e3)),
                            null);
                        break;
                    }

                case "UNIDICT_SELECT":
                    {
                        // Current holds the link of the attribute row being edited; its row in
                        // ScheduleFormsAttributes gives the form the attribute belongs to, and
                        // indexing [0] throws if no such row exists.
                        int link = Convert.ToInt32(modifyingContext.Current);
                        int linkForm = Convert.ToInt32(SimpleModel.ScheduleFormsAttributes.Select("[link]={0}".FormatStr(link))[0]["link_timing_form"]);

                        // The description of the attribute being edited supplies the dictionary
                        // link that every other attribute filled in this step must share.
                        AttributeDescription currentAttribute = this.SimpleModel.GetAttributeDescription(link);

                        // Builds descriptions of all attributes of the same form that use the same
                        // dictionary as the edited one, so one selected record fills all of them
                        // at once, each from its own dictionary column.
                        var attributes = SimpleModel.ScheduleFormsAttributes.Select("[link_timing_form]={0}".FormatStr(linkForm)).Select(a => Convert.ToInt32(a["LINK_ATTRIBUTE"]))
                            .Select(a => new AttributeDescription(SimpleModel.AttributesDictionary.Select("[{0}]={1}".FormatStr("LINK_ATTRIBUTE", a))[0])).Where(a => a.DictionLink == currentAttribute.DictionLink).ToList();

                        // Each selected record fills one form: the first fills the edited form
                        // itself and each further record fills a new copy. With 3 records, record
                        // 0 goes into the original form and records 1 and 2 go into two copies.
                        for (int i = 0; i < selectedValues.Count; i++)
                        {
                            if (i != 0)
                            {
                                // The copy is taken from the form filled in the previous pass, and
                                // its link replaces linkForm, so the filtering below works on the
                                // new copy.
                                linkForm = SimpleModel.CopyFormAttributes(linkForm);
                            }

                            foreach (DataRow row in SimpleModel.ScheduleFormsAttributes.Select("[link_timing_form]={0}".FormatStr(linkForm)))
                            {
                                int aLink = Convert.ToInt32(row["LINK_ATTRIBUTE"]);
                                // The edited attribute uses its own description; any other
                                // attribute uses the matching sibling, or null when it is bound to
                                // a different dictionary.
                                AttributeDescription temp = aLink == currentAttribute.AttributeLink ?
                                    currentAttribute :
                                    attributes.FirstOrDefault(a => a.AttributeLink == aLink);
                                // Attributes with no matching description keep their copied or
                                // existing values.
                                if (temp != null)
                                {
                                    // A DictionColOrder of null or 0 reads the CODE column, and
                                    // any other order reads COL plus the number, for example order
                                    // 2 reads COL2.
                                    object newValue = selectedValues[i][temp.DictionColOrder.GetValueOrDefault() == 0 ? "CODE" : "COL{0}".FormatStr(temp.DictionColOrder)];
                                    // Dictionary-typed attributes store the selected record's row
                                    // link, and all other types store the chosen column as a
                                    // string.
                                    if (temp.AttributeType == SvodAttributeType.TYPE_DICTION)
                                    {
                                        row["LINK_DICTION_ROW"] = selectedValues[i]["LINK_DICTION_ROW"];
                                    }
                                    else
                                    {
                                        row["STRING"] = newValue;
                                    }

                                    // The display value is set from the chosen column in both
                                    // branches, so the tree shows the text even for
                                    // dictionary-typed attributes.
                                    row["display_value"] = newValue;
                                    row.EndEdit();
                                }
                            }
                        }

                        // Runs in this handler with no background command, and passes null as the
                        // link to BuildFormsTree.
                        View.BuildFormsTree(null);
                        break;
                    }

                default:
                    {
                        base.OnValuesSelected(sender, selectedValues, modifyingContext);
                        break;
                    }
            }
        }

        /// <summary>
        /// Обработчик нажатия на кнопку Открыть
        /// </summary>
        /// <param name="viewState"> The View State. </param>
        public override void OnOpened(IViewState viewState)
        {
            // Save-button handlers are attached only after base opening, when the model's tables
            // are in place.
            base.OnOpened(viewState);
            this.AddSaveButtonHandler();
        }

        /// <summary>
        /// Обработчик нажатия на кнопку закрытия
        /// </summary>
        public override void OnClosing()
        {
            // Handlers are removed before base closing runs, while the same table instances they
            // were attached to are still held by the model.
            this.RemoveSaveButtonHandler();
            base.OnClosing();
        }

        /// <summary>
        /// Обработчик нажатия на кнопку Переоткрыть
        /// </summary>
        /// <returns> Возвращает признак успешности очистки полей редактора </returns>
        public override bool OnReloading()
        {
            // Removing before base reloading keeps each earlier attach matched by a detach;
            // OnReloaded attaches them again after the reload finishes.
            this.RemoveSaveButtonHandler();
            return base.OnReloading();
        }

        /// <summary>
        /// Обработчик нажатия на кнопку Переоткрыть
        /// </summary>
        /// <param name="sender">Параметр sender.</param>
        /// <param name="args">Параметр args.</param>
        public override void OnReloaded(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.ReloadCompleteEventArgs args)
        {
            base.OnReloaded(sender, args);
            this.AddSaveButtonHandler();
        }

        /// <summary>
        /// Обработчик события успешного Сохранения
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="args"> The args. </param>
        public override void OnSaved(object sender, Core.DomainControllers.Abstract.Events.CompleteEventArgs.SaveCompleteEventArgs args)
        {
            // The cast gives null for any result that is not an SvodSaveResult, and then the list
            // is not reloaded.
            SvodSaveResult res = args.SaveResult as SvodSaveResult;
            // Only a result with ErrorID 0 counts as success; otherwise the open list is not
            // refreshed.
            if (res != null && res.ErrorID == 0)
            {
                // Refreshes an open task list so it shows the saved task; EntityID.Value throws if
                // the model has no entity ID.
                BaseDictionaryPresenterTemplate<IBaseDictionaryView, BaseDictionaryModel>.TryReloadOpenedPresenter<PlannerListPresenter, PlannerListModel, IPlannerListView>(
                    DataSource, 
                    SimpleModel.EntityID.Value);
            }

            // The base save handling runs in every case, after the optional list refresh.
            base.OnSaved(sender, args);
        }

        /// <summary>
        /// Добавляет обработчик сохранения вкладок
        /// </summary>
        private void AddSaveButtonHandler()
        {
            // Registers the same six task tables that RemoveSaveButtonHandler unregisters; a table
            // added to one list must be added to the other.
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.ScheduleDescription);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.SchedulePeriods);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.ScheduleUsers);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.ScheduleForms);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.ScheduleBudgetTree);
            BaseSvodPresenterUtils.AddSaveButtonHandler(this.View, this.SimpleModel.ScheduleFormsAttributes);
        }

        /// <summary>
        /// Убирает обработчик сохранения вкладок
        /// </summary>
        private void RemoveSaveButtonHandler()
        {
            // Mirrors AddSaveButtonHandler table for table, so every registration made there is
            // removed here.
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.ScheduleDescription);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.SchedulePeriods);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.ScheduleUsers);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.ScheduleForms);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.ScheduleBudgetTree);
            BaseSvodPresenterUtils.RemoveSaveButtonHandler(this.View, this.SimpleModel.ScheduleFormsAttributes);
        }

        /// <summary>
        /// Обработчик событи загрузки списка пользователей
        /// </summary>
        /// <param name="sender"> Объект вьюхи. </param>
        /// <param name="args"> Аргументы события. </param>
        private void View_LoadUserList(IPlannerEditView sender, ViewEventArgs<string, int?> args)
        {
            // Captured by both delegates: the work delegate reassigns it and the completion
            // callback passes it to the view.
            DataTable users = new DataTable();

            // Item1 selects the list kind, which decides the type filter below, and Item2 is an
            // optional budget tree version used only for users without administrator rights.
            string entity = args.Item1;
            int? historyLink = args.Item2;

            this.BeginBackgroundCommand(
                "Загрузка справочника...",
                BghInViewContextBuilder
                    .FromBackgroundCommand(
                        (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                        {
                            result = null;
                            int currentUserLink = SvodApplication.CurrentUser.GetUserLink(this.DataSource);
                            // The filter describes rows to delete, not rows to keep; matching rows
                            // are removed at the end.
                            string filter = string.Empty;
                            switch (entity)
                            {
                                case "SVOD_USER_LIST":
                                    // Users without administrator rights lose every row whose TYPE
                                    // is not 0, and administrators lose every row whose TYPE is
                                    // neither 0 nor 1.
                                    if (!SvodApplication.CurrentUser.IsAdministrator && !SvodApplication.CurrentUser.IsLocalAdmin)
                                    {
                                        filter = "[TYPE] <> 0";
                                    }
                                    else
                                    {
                                        filter = "[TYPE] NOT IN (0, 1)";
                                    }

                                    break;
                                case "SVOD_USER_GROUP_LIST":
                                    // The group list keeps only rows of TYPE 2.
                                    filter = "[TYPE] <> 2";
                                    break;
                                default:
                                    break;
                            }

                            // Global and local administrators get the full user dictionary, and
                            // all other users get the planner-specific list for their own link and
                            // a tree version.
                            if (SvodApplication.CurrentUser.IsAdministrator || SvodApplication.CurrentUser.IsLocalAdmin)
                            {
                                users = LoadDataModel2.GetDictUsers(bgHandler, new LoadDataContext2(this.DataSource, false));
                                // Users already in the task are added to the delete filter so they
                                // cannot be offered again; the cast expects LINK_USER to hold an
                                // int.
                                List<int> linksInTask = this.SimpleModel.ScheduleUsers.Rows.Cast<DataRow>().Select(row => (int)row["LINK_USER"]).ToList();
                                if (linksInTask.Any())
                                {
                                    // With task users 5 and 7 in the group list, the filter
                                    // becomes "[TYPE] <> 2 OR [LINK_USER] IN (5,7)".
                                    filter += " OR [LINK_USER] IN (" + StringHelper.ToString(linksInTask, ',') + ")";
                                }

                                if (SvodApplication.CurrentUser.IsLocalAdmin)
                                {
                                    // A local administrator also loses every user outside their
                                    // own subordinates, with their own link added to the kept set.
                                    List<int> childUsers = LoadDataModel2.GetChildUsersForLocalAdmin(bgHandler, SvodApplication.CurrentUser.GetUserLink(this.DataSource), new LoadDataContext2(this.DataSource, false)).Rows.Cast<DataRow>().Select(row => (int)row["LINK_USER"]).ToList();
                                    childUsers.Add(currentUserLink);
                                    if (childUsers.Any())
                                    {
                                        filter += " OR [LINK_USER] NOT IN (" + StringHelper.ToString(childUsers, ',') + ")";
                                    }
                                }
                            }
                            else
                            {
                                // Without a given version, the version with the newest DATE is
                                // used.
                                if (!historyLink.HasValue)
                                {
                                    var historys = LoadDataModel2.GetBudgetTreeVersionsList(bgHandler, new LoadDataContext2(this.DataSource, false));
                                    if (historys.Rows.Count > 0)
                                    {
                                        DataRow drow = historys.Select(string.Empty, "[DATE] DESC").First();
                                        historyLink = (int)drow["LINK_HISTORY"];
                                    }
                                }

                                // Loads the users visible to the current user in that tree
                                // version.
                                users = LoadDataModel2.GetDictUsersForPlanner(bgHandler, currentUserLink, historyLink.Value, new LoadDataContext2(this.DataSource, false));
                                List<int> linksInTask = this.SimpleModel.ScheduleUsers.Rows.Cast<DataRow>().Select(
                                    row => (int)row["LINK_USER"]).ToList();
                                // Users already in the task are removed here as well, as in the
                                // administrator branch.
                                if (linksInTask.Any())
                                {
                                    filter += " OR [LINK_USER] IN (" + StringHelper.ToString(linksInTask, ',') + ")";
                                }
                            }

                            // Every row that matches the combined filter is deleted.
                            foreach (DataRow row in users.Select(filter))
                            {
                                row.Delete();
                            }

                            // AcceptChanges removes the deleted rows from the table and marks the
                            // rest unchanged, so the view receives only the remaining rows.
                            users.AcceptChanges();
                            return true;
                        })
                    .OnCompleted(
                        (s2, e2) =>
                        {
                            // The view gets the list only when the command finished successfully.
                            if (e2 == CompleteState.Successful)
                            {
                                View.AfterLoadUserList(entity, users);
                            }
                        })
                    .OnFailed(
                        (object s3, Exception e3) =>
                            DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке списка пользователей", e3)),
                null);
        }

        /// <summary>
        /// Обработчик события загрузки дерева организаций и бюджетов
        /// </summary>
        /// <param name="sender"> Объект вьюхи. </param>
        /// <param name="args"> Аргументы события. </param>
        private void View_LoadBudgetHierarchyVersion(IPlannerEditView sender, LoadBudgetHierarchyVersionEventArgs args)
        {
            // Both tables are filled by the work delegate and handed to the view on completion;
            // treeData stays null when no version date is found.
            DataTable versions = null;
            DataTable treeData = null;
            // A version link of 0 asks for the newest version, and the resolved link is what the
            // view finally receives.
            int versionLink = args.VersionLink;

            this.BeginBackgroundCommand(
                "Загрузка дерева организаций и бюджетов",
                BghInViewContextBuilder
                    .FromBackgroundCommand(
                        (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                        {
                            result = null;
                            versions = LoadDataModel2.GetBudgetTreeVersionsList(
                                bghandler,
                                new LoadDataContext2(this.DataSource, false));

                            DateTime? reportDate = null;
                            // With link 0 and versions dated Jan and Mar, sorting by DATE
                            // descending picks the March version and takes its link and date.
                            if (versionLink == 0)
                            {
                                if (versions.Rows.Count > 0)
                                {
                                    DataRow last = versions.Select(string.Empty, "[DATE] DESC").First();
                                    versionLink = (int)last["LINK_HISTORY"];
                                    reportDate = (DateTime)last["DATE"];
                                }
                            }
                            else
                            {
                                // A given link must appear in the versions list; if it does not,
                                // reportDate stays null and no tree is loaded.
                                DataRow[] versionRow = versions.Select("[{0}] = {1}".FormatStr("LINK_HISTORY", versionLink));
                                if (versionRow.Length != 0)
                                {
                                    reportDate = (DateTime)versionRow[0]["DATE"];
                                }
                            }

                            if (reportDate != null)
                            {
                                // The tree for the chosen version is loaded first, then combined
                                // with the budget, organization and organization type
                                // dictionaries.
                                treeData = LoadDataModel2.GetBudgetTreeForUser(
                                    bghandler,
                                    versionLink,
                                    new LoadDataContext2(this.DataSource, false));

                                // Organizations are read as of the version's date, so the tree
                                // shows the organizations that belong to that version.
                                treeData = BudgetHierarchyModel2.ConfigureVersionsTable(
                                    bghandler,
                                    this.DataSource,
                                    treeData,
                                    LoadDataModel2.GetDictBudgets(bghandler, null, new LoadDataContext2(this.DataSource, false)),
                                    LoadDataModel2.GetDictOrganizations(
                                        bghandler,
                                        null,
                                        reportDate,
                                        new LoadDataContext2(this.DataSource, false)),
                                    LoadDataModel2.GetDictOrgTypes(bghandler, null, new LoadDataContext2(this.DataSource, false)));
                            }

                            // When reportDate was null, treeData is still null and there is nothing to mark.
                            if (treeData == null)
                                return true;
                            // CHECKED marks the tree nodes already chosen for this task; every
                            // node starts as false.
                            DataSetUtils.AddColumn(treeData, "CHECKED", typeof(bool));
                            foreach (DataRow row in treeData.Rows)
                            {
                                row["CHECKED"] = false;

                                // Only nodes that have both a budget and an organization can be
                                // checked; nodes missing either stay false.
                                if (!Utils.IsNullOrDBNullOrEmpty(row["LINK_BUDGET"]) && !Utils.IsNullOrDBNullOrEmpty(row["LINK_ORGANIZATION"]))
                                {
                                    // A node is checked when ScheduleBudgetTree holds a row with
                                    // the same budget and organization pair.
                                    row["CHECKED"] = this.SimpleModel.ScheduleBudgetTree.Select(
                                        "[{0}]={1} AND [{2}]={3}".FormatStr("LINK_BUDGET", row["LINK_BUDGET"], "LINK_ORGANIZATION", row["LINK_ORGANIZATION"])).Length != 0;
                                }

                                row.EndEdit();
                            }

                            return true;
                        })
                    .OnCompleted(
                        (s2, e2) =>
                        {
                            if (e2 == CompleteState.Successful)
                            {
                                // On success the view gets the version list, the marked tree or
                                // null, and the resolved version link.
                                View.AfterLoadBudgetTree(versions, treeData, versionLink);
                            }
                        })
                    .OnFailed(
                        (object s3, Exception e3) =>
                            DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3)),
                null);
        }

        /// <summary>
        /// Обработчик события загруки атрибутов (Заполнить атрибуты по умолчанию)
        /// </summary>
        /// <param name="sender"> Объект вьюхи. </param>
        /// <param name="args"> Аргументы события. </param>
        private void View_LoadFormDefaultAttributes(IPlannerEditView sender, EditBaseDictionaryEntityArgs args)
        {
            // Set inside the work delegate to the form row's link so the completion callback can
            // pass it to BuildFormsTree.
            int? link = null;
            this.BeginBackgroundCommand(
                 "Загрузка атрибутов",
                 BghInViewContextBuilder
                     .FromBackgroundCommand(
                         (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                         {
                             result = null;
                             // args.Link is the link of a ScheduleForms row; indexing [0] throws
                             // if no such row exists.
                             DataRow row = this.SimpleModel.ScheduleForms.Select("[link]={0}".FormatStr(args.Link))[0];
                             int linkForm = Convert.ToInt32(row["LINK_FORM"]);
                             link = Convert.ToInt32(row["link"]);
                             // Reads the attribute list defined for this form and adds one task
                             // attribute row for each entry; rows already in the task are neither
                             // checked nor removed, so repeating the command adds the rows again.
                             var dTask = LoadDataModel2.GetFormTaskAttributes(bghandler, linkForm, new LoadDataContext2(DataSource, false));
                             foreach (DataRow dRow in dTask.Rows)
                             {
                                 DataRow nRow = this.SimpleModel.ScheduleFormsAttributes.NewRow();
                                 // Each new row gets a link from GetFakeLink and is tied to the
                                 // form row through link_timing_form.
                                 nRow["link"] = SvodConstants.GetFakeLink();
                                 nRow["link_timing_form"] = args.Link;

                                 // The attribute's dictionary entry supplies the defaults;
                                 // indexing [0] throws if the attribute is missing from
                                 // AttributesDictionary.
                                 DataRow[] dAttrReference = this.SimpleModel.AttributesDictionary.Select("[{0}]={1}".FormatStr("LINK_ATTRIBUTE", dRow["LINK_ATTRIBUTE"]));
                                 nRow["LINK_ATTRIBUTE_FORM"] = dRow["LINK_ATTRIBUTE_FORM"];
                                 nRow["LINK_ATTRIBUTE"] = dRow["LINK_ATTRIBUTE"];
                                 // DataRow column lookup ignores case when no column matches
                                 // exactly, so these lower-case names reach the same columns as
                                 // the upper-case ones used below.
                                 nRow["LINK_DICTION_ROW"] = dAttrReference[0]["default_link_diction_row"];
                                 nRow["STRING"] = dAttrReference[0]["default_string"];
                                 nRow["VALUE"] = dAttrReference[0]["default_value"];

                                 // Отобразить значение из справочника
                                 if (!Utils.IsNullOrDBNullOrEmpty(dAttrReference[0]["DEFAULT_LINK_DICTION_ROW"]))
                                 {
                                     // A dictionary default is shown only when the attribute names
                                     // both a dictionary and a column order; otherwise the display
                                     // value stays unset even though a default row link exists.
                                     if (!Utils.IsNullOrDBNullOrEmpty(dAttrReference[0]["LINK_DICTION"])
                                         && !Utils.IsNullOrDBNullOrEmpty(dAttrReference[0]["DICTION_COL_ORDER"]))
                                     {
                                         nRow["DISPLAY_VALUE"] = dAttrReference[0]["DEFAULT_DICTION_VALUE"];
                                     }
                                 }
                                 else if (!Utils.IsNullOrDBNullOrEmpty(dAttrReference[0]["DEFAULT_STRING"]))
                                 {
                                     nRow["DISPLAY_VALUE"] = dAttrReference[0]["DEFAULT_STRING"];
                                 }
                                 else if (!Utils.IsNullOrDBNullOrEmpty(dAttrReference[0]["DEFAULT_VALUE"]))
                                 {
                                     nRow["DISPLAY_VALUE"] = dAttrReference[0]["DEFAULT_VALUE"];
                                 }

                                 // Each row is added to the table before EndEdit, as in the other
                                 // handlers, so the tree built on completion includes it.
                                 this.SimpleModel.ScheduleFormsAttributes.Rows.Add(nRow);
                                 nRow.EndEdit();
                             }

                             return true;
                         })
                     .OnCompleted(
                         (s2, e2) =>
                         {
                             // The tree is rebuilt with the form row's link regardless of the
                             // completion state.
                             View.BuildFormsTree(link);
                         })
                     .OnFailed(
                         (object s3, Exception e3) =>
                             DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке атрибутов", e3)),
                 null);
        }

        /// <summary>
        /// Загрузка правил групп Контрольных сумм (Заполнить группами КС)
        /// </summary>
        /// <param name="sender"> Объект вьюхи. </param>
        /// <param name="args"> Аргументы события. </param>
        private void View_LoadFormGroupKS(IPlannerEditView sender, EditBaseDictionaryEntityArgs args)
        {
            int? link = null;
            this.BeginBackgroundCommand(
                "Загрузка правил групп КС",
                BghInViewContextBuilder
                    .FromBackgroundCommand(
                        (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                        {
                            result = null;
                            // args.Link names the ScheduleForms row; the form link read from it is
                            // what ReadAutoFillKS needs.
                            DataRow row = this.SimpleModel.ScheduleForms.Select("[link]={0}".FormatStr(args.Link))[0];
                            int linkForm = Convert.ToInt32(row["LINK_FORM"]);
                            link = Convert.ToInt32(row["link"]);
                            // Loads the checksum group rules for the form into the model; they are
                            // not returned, and the view reads them through the model.
                            this.SimpleModel.ReadAutoFillKS(bghandler, linkForm);

                            return true;
                        })
                    .OnCompleted(
                        (s2, e2) =>
                        {
                            // This callback does not check the completion state and passes the
                            // form row link to the view's group choice.
                            View.OnChooseGroupKS(link);
                        })
                    .OnFailed(
                        (object s3, Exception e3) =>
                            DomainModels.Tasks.Tasks.SaveAndShowSvodError("Ошибка при загрузке атрибутов", e3)),
                null);
        }

        /// <summary>
        /// Обработчик событи Валидации перед сохранением
        /// </summary>
        /// <param name="sender"> Объект вьюхи. </param>
        /// <param name="args"> Аргументы события. </param>
        private void View_CheckBeforeSave(IPlannerEditView sender, ViewEventArgs args)
        {
            // Written by the work delegate and read on completion; the view receives it only after
            // successful validation.
            List<ObjectValidateResult> isValid = null;
            this.BeginBackgroundCommand(
                "Валидация задачи",
                BghInViewContextBuilder
                    .FromBackgroundCommand(
                        (IBackgroundHandler bghandler, out object result, object[] parameters) =>
                        {
                            result = null;
                            // Validation runs through the model in the background command and
                            // returns a list of per-object results instead of throwing for invalid
                            // data.
                            isValid = this.SimpleModel.Validate(bghandler);

                            return true;
                        })
                    .OnCompleted(
                        (s2, e2) =>
                        {
                            if (e2 == CompleteState.Successful)
                            {
                                // The view decides what to do with the results, so the save path
                                // depends on AfterCheck acting on this list.
                                View.AfterCheck(isValid);
                            }
                        })
                    .OnFailed(
                        (object s3, Exception e3) =>
                            DomainModels.Tasks.Tasks.SaveAndShowSvodError(e3.Message, e3)),
                null);
        }
    }
}
