/*
 * Presenter for a user card in the Svod application that links view events to background loads of
 * rights data, bulk column edits, approval or rejection of edit requests, and the opening of
 * related presenters. Each load handler passes a lambda to BeginBackgroundCommand that fills the
 * model through SimpleModel. It then calls the view's matching After... method on completion, or
 * shows and logs the error on failure. A form-rights child presenter created on tab initialisation
 * is kept in a field, so reloads reach it and its changes are exported before a save. After a
 * save, any open dictionary tabs that list users, groups, templates or requests are reloaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Allabex.Core.Collections;
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Events.CompleteEventArgs;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Abstract.SimplePresenters;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Identifiers;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.HostContainer;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainModels.User;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary;
using Allabex.Svod.DomainObjects.ModelIdentifiers.SystemJournal;
using Allabex.Svod.DomainObjects.ModelIdentifiers.User;
using Allabex.Svod.DomainObjects.SaveResults;
using Allabex.Svod.DomainPresenters.Abstract.SimplePresenters;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.SystemJournal;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.User;
using Allabex.Svod.Views.ViewStates;

namespace Allabex.Svod.DomainPresenters.Presenters.User
{
    /// <summary>
    /// The form-rights child presenter held in m_formRightsPresenter stays null until the
    /// USER_FORM_RIGHTS tab is initialised, and OnReloaded and OnSaving both skip it while it is
    /// null.
    /// </summary>
    public class UserPresenter : BaseSvodSimplePresenter<IUserView, UserModel>
    {
        /// <summary>
        /// Презентер прав на формы.
        /// </summary>
        private UserFormRightsPresenter m_formRightsPresenter;

        #region Методы инициализации и освобождения ресурсов

        /// <summary>
        /// Сброс обработчиков событий.
        /// </summary>
        public override void UnsubscribeFromViewEvents()
        {
            // Removes exactly the handlers that SubscribeToViewEvents adds, so a view that is
            // unsubscribed and then subscribed again never calls any handler twice.
            View.OpenSystemJournal -= view_OpenSystemJournal;
            View.LoadDictionaryRights -= view_LoadDictionaryRights;
            View.LoadDictionaryActualRights -= view_LoadDictionaryActualRights;
            View.LoadSavedFormStatusChangeRights -= view_LoadSavedFormStatusChangeRights;
            View.LoadSavedFormStatusChangeActualRights -= view_LoadSavedFormStatusChangeActualRights;
            View.LoadBudgetHierarchyVersion -= view_LoadBudgetHierarchyVersion;
            View.LoadOrganizationAccess -= view_LoadOrganizationAccess;
            View.LoadActualOrganizationAccess -= view_LoadActualOrganizationAccess;
            View.GroupOperation -= View_GroupOperation;
            View.ApproveEditRequest -= View_ApproveEditRequest;
            View.RejectEditRequest -= View_RejectEditRequest;
            
            // The base handlers are detached last, the reverse of the order in
            // SubscribeToViewEvents, where the base attaches first.
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Подписка на события вида.
        /// </summary>
        public override void SubscribeToViewEvents()
        {
            // The base subscribes first, so its handlers are attached before the user-specific
            // ones below.
            base.SubscribeToViewEvents();

            View.OpenSystemJournal += view_OpenSystemJournal;
            View.LoadDictionaryRights += view_LoadDictionaryRights;
            View.LoadDictionaryActualRights += view_LoadDictionaryActualRights;
            View.LoadSavedFormStatusChangeRights += view_LoadSavedFormStatusChangeRights;
            View.LoadSavedFormStatusChangeActualRights += view_LoadSavedFormStatusChangeActualRights;
            View.LoadBudgetHierarchyVersion += view_LoadBudgetHierarchyVersion;
            View.LoadOrganizationAccess += view_LoadOrganizationAccess;
            View.LoadActualOrganizationAccess += view_LoadActualOrganizationAccess;
            View.GroupOperation += View_GroupOperation;
            View.ApproveEditRequest += View_ApproveEditRequest;
            View.RejectEditRequest += View_RejectEditRequest;
        }

        #endregion

        /// <summary>
        /// Обработчик вызова UI функций вида
        /// </summary>
        /// <param name="sender">Вид, вызвавший UI функцию.</param>
        /// <param name="e">Параметры вызова.</param>
        protected override void DefaultViewUICallHandler(object sender, ViewEventArgs2 e)
        {
            // UI calls are dispatched by their string event name, and the payload is read by
            // casting the arguments to ViewEventArgs<object[]>, which throws if the view sent
            // another argument type.
            switch (e.Event)
            {
                case "TAB_INIT":
                    // For TAB_INIT, Data[1] holds the host container the tab's content is placed
                    // in and Data[2] holds the tab key.
                    IHostContainer hc = (IHostContainer)(((ViewEventArgs<object[]>)e).Data[1]);
                    string tabKey = ((ViewEventArgs<object[]>)e).Data[2].ToString();
                    switch (tabKey)
                    {
                        case "USER_FORM_RIGHTS":
                            // The child presenter is hosted in the new tab's container and owned
                            // by a clone of this model's identifier rather than the same instance;
                            // each TAB_INIT for this key replaces the stored reference.
                            m_formRightsPresenter =
                            DomainProvider.ResolvePresenter<UserFormRightsPresenter>(DataSource, new UserFormRightsIdentifier() { OwnerIdentifier = (UserIdentifier)SimpleModel.Identifier.Clone() }, new HostContainerContext(hc));
                            m_formRightsPresenter.BeginOpen();
                            break;
                        // Tabs with any other key need no presenter here and are ignored.
                        default:
                            break;
                    }
                    break;
                case "NAVIGATOR":
                    // For NAVIGATOR, Data[0] must be a boxed int user link, because the direct
                    // cast throws otherwise, and Data[1] is the display name.
                    int user = (int)((ViewEventArgs<object[]>)e).Data[0];
                    string name = ((ViewEventArgs<object[]>)e).Data[1].ToString();
                    string objCode = string.Empty;
                    // objCode is always empty at this point, so Mode resolves to
                    // SettingMode.UserSetting.
                    ObjAccessIdentifier identObjAccess = new ObjAccessIdentifier() { User = user, ObjCode = objCode, Mode = (string.IsNullOrEmpty(objCode)) ? SettingMode.UserSetting : SettingMode.Default, Name = name };
                    // The object access settings open in a dialog frame, not a tab.
                    ObjAccessPresenter pObjAccess = this.ResolveSimplePresenter<ObjAccessPresenter>(identObjAccess, new FrameContext(FrameType.Dialog));
                    pObjAccess.BeginOpen();
                    break;
                default:
                    // Unrecognised UI events fall through to the base handler.
                    base.DefaultViewUICallHandler(sender, e);
                    break;
            }             
        }

        /// <summary>
        /// Обработчик открытия журнала событий сводного учреждения выбранного пользователя
        /// </summary>
        /// <param name="sender">Обработчик</param>
        /// <param name="args">Объект передачи параметров события</param>
        private void view_OpenSystemJournal(IUserView sender, OpenUserSystemJournalEventArgs args)
        {
            int userLink = args.UserLink;
            string login = args.Login;

            // The using block disposes the presenter reference as soon as BeginOpen has been
            // called on it.
            using (SystemJournalPresenter p = this.ResolvePresenter<SystemJournalPresenter>())
            {
                // The journal tab is titled with the user's login and covers the current day from
                // 00:00:00 to 23:59:59, for the single user link, starting at page 0.
                p.BeginOpen(new FrameContext(FrameType.Tab), new SystemJournalViewState() { Text = string.Format("Журнал событий ({0})", login) },
                    new SystemJournalIdentifier() { SystemJournalType = SystemJournalType.Uchreditel, Users = new List<int> { userLink }, 
                    BeginDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 0, 0, 0), 
                    EndDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, 23, 59, 59), Page = 0 });
            }
        }

        /// <summary>
        /// Обработчик загрузки данных о доступных для редактирования справочниках
        /// </summary>
        /// <param name="sender">Обработчик</param>
        /// <param name="args">Объект передачи параметров события</param>
        private void view_LoadDictionaryRights(IUserView sender, ViewEventArgs args)
        {
            // The lambda runs as the background work and sets result to null, OnCompleted notifies
            // the view, and OnFailed reports the exception; the other load handlers follow the
            // same pattern.
            BeginBackgroundCommand("Загрузка прав на справочники...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // The outcome attached to the event is cast to RelationalOutcome, and the
                    // rights are loaded only if its DataSet lacks the table, so raising the event
                    // again does not load them twice.
                    RelationalOutcome result1 = (RelationalOutcome)args.OutcomeInfo.Outcome;
                    if (!result1.Data.Tables.Contains("LD_ACCESS_UNIDICT_LIST_RIGHTS"))
                    {
                        SimpleModel.LoadDictionaryRights();
                    }

                    return true;
                })
            .OnCompleted(delegate(object s2, CompleteState e2)
            {
                sender.AfterLoadDictionaryRights();
            })
            .OnFailed(delegate(object s3, Exception e3)
            {
                ErrorHelper.ShowAndLogError(e3.Message, e3);
            }));
        }

        /// <summary>
        /// Обработчик загрузки данных о актуальных доступных для редактирования справочниках
        /// </summary>
        /// <param name="sender">Обработчик</param>
        /// <param name="args">Объект передачи параметров события</param>
        private void view_LoadDictionaryActualRights(IUserView sender, ViewEventArgs args)
        {
            BeginBackgroundCommand("Загрузка актуальных прав на справочники...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // Actual dictionary rights are loaded unconditionally, with no check for an
                    // existing table, unlike the non-actual variant above.
                    SimpleModel.LoadDictionaryActualRights();
                    return true;
                })
            .OnCompleted(delegate(object s2, CompleteState e2)
            {
                sender.AfterLoadDictionaryActualRights();
            })
            .OnFailed(delegate(object s3, Exception e3)
            {
                ErrorHelper.ShowAndLogError(e3.Message, e3);
            }));
        }

        /// <summary>
        /// Обработчик загрузки актуальных данных о настройках доступа к статусам документов для пользователя
        /// </summary>
        /// <param name="sender">Обработчик</param>
        /// <param name="args">Объект передачи параметров события</param>
        private void view_LoadSavedFormStatusChangeActualRights(IUserView sender, ViewEventArgs args)
        {
            BeginBackgroundCommand("Загрузка актуальных прав на смену статусов...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    // Actual status-change rights are likewise loaded every time the event is
                    // raised.
                    SimpleModel.LoadChangeStatusActualRights();
                    return true;
                })
            .OnCompleted(delegate(object s2, CompleteState e2)
            {
                sender.AfterLoadSavedFormStatusChangeActualRights();
            })
            .OnFailed(delegate(object s3, Exception e3)
            {
                ErrorHelper.ShowAndLogError(e3.Message, e3);
            }));
        }

        /// <summary>
        /// Обработчик загрузки данных о настройках доступа к статусам документов для пользователя
        /// </summary>
        /// <param name="sender">Обработчик</param>
        /// <param name="args">Объект передачи параметров события</param>
        private void view_LoadSavedFormStatusChangeRights(IUserView sender, ViewEventArgs args)
        {
            BeginBackgroundCommand("Загрузка прав на смену статусов...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    RelationalOutcome result1 = (RelationalOutcome)args.OutcomeInfo.Outcome;
                    // Status-change rights are skipped when the outcome already contains
                    // LD_ACCESS_SAVED_FORM_STATUS_CHANGE_RIGHTS.
                    if (!result1.Data.Tables.Contains("LD_ACCESS_SAVED_FORM_STATUS_CHANGE_RIGHTS"))
                    {
                        SimpleModel.LoadChangeStatusRights();
                    }

                    return true;
                })
            .OnCompleted(delegate(object s2, CompleteState e2)
            {
                sender.AfterLoadSavedFormStatusChangeRights();
            })
            .OnFailed(delegate(object s3, Exception e3)
            {
                ErrorHelper.ShowAndLogError(e3.Message, e3);
            }));
        }

        /// <summary>
        /// Обработчик загрузки версии дерева организаций и бюджетов
        /// </summary>
        /// <param name="sender">Обработчик</param>
        /// <param name="args">Объект передачи параметров события</param>
        private void view_LoadBudgetHierarchyVersion(IUserView sender, LoadBudgetHierarchyVersionEventArgs args)
        {
            // versions, tree and versionLink are captured by both lambdas: the background work
            // fills or replaces them, and OnCompleted hands the results to the view.
            DataTable versions = null;
            DataTable tree = null;
            int versionLink = args.VersionLink;

            BeginBackgroundCommand("Загрузка дерева организаций и бюджетов...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;

                    // CheckLocalAdmin is called before any version or tree data is read, so a
                    // failure there skips every load and goes to OnFailed.
                    SimpleModel.CheckLocalAdmin();
                    versions = LoadDataModel.GetBudgetTreeVersionsList(DataSource);

                    DateTime? date = null;
                    // A versionLink of 0 means the latest version: rows are sorted by DATE
                    // descending and the first one is taken. For example, rows with LINK_HISTORY 3
                    // and 7 where 7 has the later DATE give versionLink 7 and that row's date.
                    if (versionLink == 0)
                    {
                        // An empty version list leaves date null, so no tree is built and tree
                        // stays null.
                        if (versions.Rows.Count > 0)
                        {
                            DataRow currentVersion = versions.Select(string.Empty, "[DATE] DESC").First();
                            versionLink = (int)currentVersion["LINK_HISTORY"];
                            date = (DateTime)currentVersion["DATE"];
                        }
                    }
                    else
                    {
                        // For an explicit version, the filter becomes "[LINK_HISTORY] = 7" for
                        // link 7; if no row matches, date stays null and the tree is not loaded.
                        DataRow[] drDate = versions.Select(string.Format("[{0}] = {1}", "LINK_HISTORY", versionLink));
                        if (drDate.Length > 0)
                        {
                            date = (DateTime)drDate[0]["DATE"];
                        }
                    }
                    // The tree is built only when a version date was found, because the
                    // organisations dictionary is requested as of that date.
                    if (date != null)
                    {
                        tree = LoadDataModel.GetBudgetTreeVersionAdmin(DataSource, versionLink);
                        tree = BudgetHierarchyModel2.ConfigureVersionsTable(DataSource, tree, 
                            LoadDataModel.GetBudgetsDictionary(DataSource), 
                            LoadDataModel.GetOrganizationsDictionary(DataSource, date), 
                            LoadDataModel.GetOrganizationsTypesDictionary(DataSource));

                        // A placeholder row with zero budget and organisation links and ORDER -1
                        // is appended, labelled as a new budget and a new organisation.
                        DataRow newRow = tree.NewRow();
                        newRow["LINK_BUDGET_HIERARCHY"] = 0;
                        newRow["LINK_HISTORY"] = versionLink;
                        newRow["ORDER"] = -1;
                        newRow["TYPE"] = 1;
                        newRow["LINK_ORGANIZATION"] = 0;
                        newRow["LINK_BUDGET"] = 0;
                        newRow["EXIST_FORM_PERMISSION"] = 0;

                        newRow["BUDGET_CODE"] = "Новый бюджет";
                        newRow["BUDGET_NAME"] = string.Empty;

                        newRow["ORGANIZATION_CODE"] = string.Empty;
                        newRow["ORGANIZATION_NAME"] = string.Empty;
                        newRow["ORGANIZATION_NAME_SHORT"] = "Новая организация";

                        tree.Rows.Add(newRow);
                    }

                    return true;
                })
            .OnCompleted(delegate(object s2, CompleteState e2)
            {
                // If the model's Rights table exists but has no rows, the tree is emptied and a
                // warning is shown; a null Rights table skips this check.
                if (SimpleModel.Rights != null && SimpleModel.Rights.Rows.Count == 0)
                {
                    if (tree != null)
                        tree.Rows.Clear();
                    ChooseBox.Show("Нет доступных узлов для редактирования", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                }
                // The view is called even when tree is null or cleared, and it receives the
                // resolved versionLink, so a request for 0 tells it which version was chosen.
                sender.AfterLoadBudgetTree(versions, tree, versionLink);
            })
            .OnFailed(delegate(object s3, Exception e3)
            {
                ErrorHelper.ShowAndLogError(e3.Message, e3);
            })
            );
        }

        /// <summary>
        /// Обработчик загрузки актуальных данных о правах доступа к бюджетам и организациям сводного учреждения
        /// </summary>
        /// <param name="sender">Обработчик</param>
        /// <param name="args">Объект передачи параметров события</param>
        private void view_LoadActualOrganizationAccess(IUserView sender, ViewEventArgs args)
        {
            BeginBackgroundCommand("Загрузка актуальных прав на дерево организаций и бюджетов...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    RelationalOutcome result1 = (RelationalOutcome)args.OutcomeInfo.Outcome;
                    // Actual organisation rights are loaded only when
                    // LD_ACCESS_ACTUAL_ORGANIZATION_RIGHTS is absent from the event's outcome.
                    if (!result1.Data.Tables.Contains("LD_ACCESS_ACTUAL_ORGANIZATION_RIGHTS"))
                    {
                        SimpleModel.LoadOrganizationActualRights();
                    }

                    return true;
                })
            .OnCompleted(delegate(object s2, CompleteState e2)
            {
                sender.AfterLoadActualOrganizationAccess();
            })
            .OnFailed(delegate(object s3, Exception e3)
            {
                ErrorHelper.ShowAndLogError(e3.Message, e3);
            }));
        }

        /// <summary>
        /// Обработчик загрузки данных о правах доступа к бюджетам и организациям сводного учреждения
        /// </summary>
        /// <param name="sender">Обработчик</param>
        /// <param name="args">Объект передачи параметров события</param>
        private void view_LoadOrganizationAccess(IUserView sender, ViewEventArgs args)
        {
            BeginBackgroundCommand("Загрузка прав на дерево организаций и бюджетов...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bgHandler, out object result, object[] parameters) =>
                {
                    result = null;
                    RelationalOutcome result1 = (RelationalOutcome)args.OutcomeInfo.Outcome;
                    // Organisation rights are loaded only when LD_ACCESS_ORGANIZATION_RIGHTS is
                    // absent from the event's outcome.
                    if (!result1.Data.Tables.Contains("LD_ACCESS_ORGANIZATION_RIGHTS"))
                    {
                        SimpleModel.LoadOrganizationRights();
                    }

                    return true;
                })
            .OnCompleted(delegate(object s2, CompleteState e2)
            {
                sender.AfterLoadOrganizationAccess();
            })
            .OnFailed(delegate(object s3, Exception e3)
            {
                ErrorHelper.ShowAndLogError(e3.Message, e3);
            }));
        }
        
        /// <summary>
        /// Обработчик подтверждения запроса на редактирование.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="args">Аргументы события.</param>
        private void View_ApproveEditRequest(IUserView sender, SavingViewEventArgs args)
        {
            // A RequestLink of zero or less means no edit request is attached to the card, so the
            // handler does nothing.
            if (SimpleModel.Identifier.RequestLink <= 0)
                return;

            // The action is set on the model before BeginSave, so the save runs as a request
            // approval rather than an ordinary save.
            SimpleModel.CurrentModifyAction = ModifyAction.ApproveRequest;
            BeginSave();
        }

        /// <summary>
        /// Обработчик отказа от запроса на редактирование.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="args">Аргументы события.</param>
        private void View_RejectEditRequest(IUserView sender, SavingViewEventArgs args)
        {
            // Rejection is ignored, like approval, when there is no request link.
            if (SimpleModel.Identifier.RequestLink <= 0)
                return;

            // The action is set to RejectRequest before the save, by the same scheme as approval.
            SimpleModel.CurrentModifyAction = ModifyAction.RejectRequest;
            BeginSave();
        }

        /// <summary>
        /// Обработчик групповых операций.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="args">Аргументы события.</param>
        private void View_GroupOperation(IUserView sender, UserGroupOperationEventArgs args)
        {
            // Writes args.Value into each requested column of every row of every table passed in.
            BeginBackgroundCommand("Выполнение операции...", new BackgroundHandlerInViewContextBuilder(
                (IBackgroundHandler bh, out object result, object[] param) =>
                    {
                        result = null;
                        foreach (DataTable dt1 in args.Tables)
                        {
                            // Only columns that exist in the current table are written. For
                            // example, with Columns {"A","B"} and a table holding only A, only A
                            // is set in that table.
                            List<string> columns = args.Columns.Where(c => dt1.Columns.Contains(c)).ToList();
                            foreach (DataRow dr in dt1.Rows)
                            {
                                columns.ForEach(c =>
                                {
                                    dr[c] = args.Value;
                                });
                            }
                            // EndEdit is called only on the last row, and only when the table has
                            // rows, so an empty table never indexes row -1.
                            if (dt1.Rows.Count > 0)
                                dt1.Rows[dt1.Rows.Count - 1].EndEdit();
                        }
                        return true;
                    })
            .OnFailed((sender1, ex) =>
            {
                // The view receives AfterGroupOperation after a failure as well as after success,
                // provided it is still attached.
                ErrorHelper.ShowAndLogError(ex.Message, ex);
                if (View != null)
                    View.AfterGroupOperation(args.OperationCode);
            })
            .OnCompleted((sender1, compState) =>
            {
                if (View != null)
                    View.AfterGroupOperation(args.OperationCode);
            }));
        }

        /// <summary>
        /// Выбор сущности в выбираемом представлении.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="selectedValues">Выбираемые значения.</param>
        /// <param name="modifyingContext">Контекст выбора.</param>
        public override void OnValuesSelected(object sender, DictionaryList selectedValues, BaseSelectModifyingContext modifyingContext)
        {
            // The selected values are cast to a list of string dictionaries, and each relation
            // reads different keys from every item.
            switch (modifyingContext.RelationID)
            {
                case "SVOD_USER_GROUP_LIST":
                    foreach (SerializableDictionary<string> item in (List<SerializableDictionary<string>>)selectedValues)
                    {
                        // Each selected group is passed to the model one at a time.
                        SimpleModel.AddGroup(item);
                    }
                    break;

                case "SVOD_USER_LIST":
                    foreach (SerializableDictionary<string> item in (List<SerializableDictionary<string>>)selectedValues)
                    {
                        int link_user = Convert.ToInt32(item["LINK_USER"]);

                        // Users are matched on LINK_USER in RolesTable, so a user already in the
                        // table is skipped and picking the same user twice adds one row.
                        DataRow[] drs = SimpleModel.RolesTable.Select(string.Format("[LINK_USER] = {0}", link_user));

                        if (drs.Length == 0)
                        {
                            // A new row is marked as a member; TYPE is converted to byte, and
                            // login, note and full name are copied from the selected item.
                            DataRow dr = SimpleModel.RolesTable.NewRow();
                            dr["LINK_USER"] = link_user;
                            dr["TYPE"] = Convert.ToByte(item["TYPE"]);
                            dr["USER"] = item["LOGIN"];
                            dr["NOTE"] = item["NOTE"];
                            dr["IS_MEMBER"] = true;
                            dr["FIO"] = item["FIO"];

                            SimpleModel.RolesTable.Rows.Add(dr);
                            dr.EndEdit();
                        }
                    }
                    // Selections for any other relation ID change nothing.
                    break;
            }
        }

        /// <summary>
        /// Выбор идентификатора презентера для представления выбираемого представления.
        /// </summary>
        /// <param name="selectingViewEventArgs">Аргументы события выбора.</param>
        /// <returns>Ключ выбираемого представления.</returns>
        public override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewEventArgs)
        {
            switch (selectingViewEventArgs.RelationID)
            {
                case "USER_FORM_RIGHTS":
                    // The current row, passed as a dictionary, supplies the budget and
                    // organisation links that scope the form-rights selection.
                    Dictionary<string, object> current = (Dictionary<string, object>)selectingViewEventArgs.Current;
                    int linkBudget = Convert.ToInt32(current["LINK_BUDGET"]);
                    int linkOrg = Convert.ToInt32(current["LINK_ORGANIZATION"]);

                    // Form rights are picked in a dialog that uses the SELECT outcome schema and
                    // is owned by a clone of this user's identifier.
                    return new SelectablePresenterKey(typeof(UserFormRightsPresenter),
                        selectingViewEventArgs.RelationID,
                        new UserFormRightsIdentifier() { BudgetLink = linkBudget, OrganizationLink = linkOrg, OwnerIdentifier = (UserIdentifier)SimpleModel.Identifier.Clone(), OutcomeSchemaID = "SELECT" },
                        new FrameContext(FrameType.Dialog)
                    );
                // User and group lists resolve to the generic dictionary presenter keyed by
                // relation ID, the same as the default case.
                case "SVOD_USER_LIST":
                case "SVOD_USER_GROUP_LIST":
                    {
                        return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2),
                            selectingViewEventArgs.RelationID);
                    }
                default:
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter2), selectingViewEventArgs.RelationID);
            }
        }

        /// <summary>
        /// Завершение события Reloaded.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="args">Аргументы события.</param>
        public override void OnReloaded(object sender, ReloadCompleteEventArgs args)
        {
            // The child form-rights presenter is reloaded only after a successful reload, and only
            // if its tab was opened.
            base.OnReloaded(sender, args);

            if ((args.CompleteState == CompleteState.Success) && (m_formRightsPresenter != null))
            {
                m_formRightsPresenter.BeginReload();
            }
        }

        /// <summary>
        /// Завершение события сохранения.
        /// </summary>
        /// <param name="sender">Отправитель события.</param>
        /// <param name="args">Аргументы события.</param>
        public override void OnSaved(object sender, SaveCompleteEventArgs args)
        {
            base.OnSaved(sender, args);

            // The save result is cast to SvodSaveResult, which throws if the save produced another
            // result type.
            var svodSaveResult = (SvodSaveResult)args.SaveResult;

            if (args.CompleteState == CompleteState.Success)
            {
                // Saves through any other stored procedure with an ErrorID of 0 leave edit mode
                // and report that the request was saved. A permission save instead closes the view
                // when the user has been deleted.
                if (svodSaveResult.StoredProcedureName != "RA_USER_PERMISSION_SAVE")
                {
                    if (((SvodSaveResult)args.SaveResult).ErrorID == 0)
                    {
                        View.SetEditState(false);
                        ChooseBox.Show("Заявка сохранена", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Information);
                    }
                }
                else
                {
                    if (SimpleModel.IsDeletedUser)
                    {
                        View.CloseView();
                    }
                }
            }

            // The dictionary to refresh depends on the user type; any unlisted type leaves the key
            // empty and skips the refresh. This step runs whatever the save's CompleteState.
            string relationKey = string.Empty;
            switch (SimpleModel.UserType) {
                case UserTypes.Group:
                    relationKey = "SVOD_USER_GROUP_LIST";
                    break;
                case UserTypes.Common:
                case UserTypes.Admin:
                case UserTypes.FinOrgan:
                    relationKey = "SVOD_USER_LIST";
                    break;
                case UserTypes.Template:
                case UserTypes.GroupTemplate:
                    relationKey = "SVOD_USER_TEMPLATE_LIST";
                    break;
            }

            // A dictionary is reloaded, as a tab, only if one with that key is already presented.
            if (!string.IsNullOrEmpty(relationKey))
                if (this.IsModelPresented<BaseDictionaryPresenter2>(relationKey, new BaseDictionaryIdentifier2() { OpenMode = BaseDictionaryOpenMode.Default }, new FrameContext(FrameType.Tab)))
                {
                    BaseDictionaryPresenter2 p = this.ResolveSimplePresenter<BaseDictionaryPresenter2>(relationKey);
                    p.BeginReload(new ViewContext.OverrideProperties { ViewShowMode = Core.Views.Abstract.ViewContext.ViewShowMode.Tab });
                }

            // The request list is refreshed only if the outcome holds R_EDIT_REQUEST with a first
            // row whose LINK_REQUEST is an int greater than 0. The is-int test keeps a DBNull
            // value from reaching the cast.
            if (SimpleModel.Outcome != null && SimpleModel.Outcome.Data != null && SimpleModel.Outcome.Data.Tables.Contains("R_EDIT_REQUEST")
                && SimpleModel.Outcome.Data.Tables["R_EDIT_REQUEST"].Rows.Count > 0 && SimpleModel.Outcome.Data.Tables["R_EDIT_REQUEST"].Rows[0]["LINK_REQUEST"] is int
                && (int)SimpleModel.Outcome.Data.Tables["R_EDIT_REQUEST"].Rows[0]["LINK_REQUEST"] > 0)
            {
                if (this.IsModelPresented<BaseDictionaryPresenter2>("SVOD_USER_REQUEST_LIST", new BaseDictionaryIdentifier2() { OpenMode = BaseDictionaryOpenMode.Default }, new FrameContext(FrameType.Tab)))
                {
                    BaseDictionaryPresenter2 p = this.ResolveSimplePresenter<BaseDictionaryPresenter2>("SVOD_USER_REQUEST_LIST");
                    p.BeginReload(new ViewContext.OverrideProperties { ViewShowMode = Core.Views.Abstract.ViewContext.ViewShowMode.Tab });
                }
            }
        }

        /// <summary>
        /// Запуск сохранения данных.
        /// </summary>
        public override bool OnSaving()
        {
            // Pending form-rights changes are exported from the child model before the base save
            // starts, and the base result is returned unchanged.
            if (m_formRightsPresenter != null)
                m_formRightsPresenter.SimpleModel.ExportFormChanges();

            return base.OnSaving();
        }

        /// <summary>
        /// Показать карточку пользователя.
        /// </summary>
        /// <param name="dataSource">Источник данных.</param>
        public static void SetUserDetails(DataSource dataSource)
        {
            // Opens the current application user's own card in ShowActual mode through the given
            // data source.
            UserPresenter p = DomainProvider.ResolvePresenter<UserPresenter>(dataSource, new UserIdentifier() { UserLink = SvodApplication.CurrentUser.UserLink, EditMode = UserEditMode.ShowActual });
            p.BeginOpen();
        }
    }
}
