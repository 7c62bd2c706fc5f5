/*
 * Presenter for the user administration screen, sitting between an IUserView and a UserModel. It
 * maps a view's lookup relation codes to the selection dialogs they open and hooks the view's
 * background-operation and hierarchy-rights events, removing them in reverse order on teardown. A
 * dispatcher routes each background operation code to a handler. The user-file handlers shown here
 * load the file list, attach files, write files to disk and save file edits. Long model calls run
 * through TaskBuilder.RunInViewContext with a status caption. On success the view is then told
 * through AfterBackgroundOperationAsync so it can refresh; failures are reported through
 * ExceptionUtils.SaveAndShowError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainControllers.Abstract.Select;
using Allabex.Core.DomainControllers.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Exceptions;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Core.Views.Abstract.ViewContext;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainModels.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Presenters.BudgetHierarchy;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.Abstract;
using Allabex.Svod.DomainPresenters.Presenters.Dictionary.SystemDictions;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Svod.Views.UI.Dictionary.Abstract;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    /// <summary>
    /// Пользователи
    /// </summary>
    public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
    {
        /// <summary>
        /// Performs the actual download of user files for the save_files_to_disk operation, taking
        /// the presenter itself plus a batch of load arguments.
        /// </summary>
        private readonly FilesTasks m_filesTasks;
        private readonly BudgetTreeBuilder m_budgetTreeBuilder;

        /// <summary>
        /// Opens ObjAccessPresenter as a dialog for the open_navigator_access operation.
        /// </summary>
        private readonly UiDataRunner<ObjAccessPresenter> m_objAccessPresenterRunner;
        /// <summary>
        /// Opens UserVisualSchemaAccessPresenter as a dialog for the open_visual_schema_access
        /// operation.
        /// </summary>
        private readonly UiDataRunner<UserVisualSchemaAccessPresenter> m_visualSchemaAccessPresenterRunner;

        /// <summary>
        /// All collaborators come in through the constructor and are kept unchanged for the
        /// presenter's lifetime; shared presenter dependencies go to the base class.
        /// </summary>
        public UserPresenter(SvodPresenterDeps<IUserView, UserModel> deps,
            FilesTasks filesTasks, BudgetTreeBuilder budgetTreeBuilder,
            UiDataRunner<ObjAccessPresenter> objAccessPresenterRunner,
            UiDataRunner<UserVisualSchemaAccessPresenter> visualSchemaAccessPresenterRunner) : base(deps)
        {
            m_filesTasks = filesTasks;
            m_budgetTreeBuilder = budgetTreeBuilder;

            m_objAccessPresenterRunner = objAccessPresenterRunner;
            m_visualSchemaAccessPresenterRunner = visualSchemaAccessPresenterRunner;
        }

        /// <summary>
        /// Метод создания дескриптора открытия презентера пользовательского справочника, выбранного в БД.
        /// </summary>
        /// <param name="selectingViewArgs">Дескриптор открытия справочника, выбранный из БД</param>
        /// <returns>Дескриптор открытия справочника, выбранного из БД</returns>
        protected override SelectablePresenterKey GetSelectablePresenterKey(SelectingViewEventArgs selectingViewArgs)
        {
            // The relation code chosen in the view decides which presenter, key, outcome
            // identifier and frame are used. For example "SVOD_USER_LIST" opens UserAdmPresenter
            // as a dialog titled with the user list caption.
            switch (selectingViewArgs.RelationID)
            {
                // Для кнопки [+] справа от "В роли"
                case "SVOD_USER_LIST":
                    return new SelectablePresenterKey(typeof(UserAdmPresenter), "SVOD_USER_LIST", selectingViewArgs.OutcomeIdentifier,
                        FrameType.AsDialog, new ViewContextOverride
                        {
                            FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo { Text = "Пользователи" }
                        });
                // Для кнопки [+] справа от "Входит в группы"
                case "SVOD_USER_GROUP_LIST":
                // "SUB_GROUPS" shares the group dialog with "SVOD_USER_GROUP_LIST". The key passed
                // on is always "SVOD_USER_GROUP_LIST", so both open the same group list.
                case "SUB_GROUPS":
                    return new SelectablePresenterKey(typeof(UserAdmPresenter), "SVOD_USER_GROUP_LIST", selectingViewArgs.OutcomeIdentifier,
                        FrameType.AsDialog, new ViewContextOverride
                        {
                            FrameInfo = new Core.Views.Abstract.Frame.FrameInfo.FrameInfo { Text = "Группы пользователей" }
                        });
                case "DICTIONARY_EDS_LEVEL":
                    // These two relations create a key from the presenter type alone, with no
                    // relation key, identifier or frame override.
                    return new SelectablePresenterKey(typeof(DictionaryEdsPresenter));
                case "BUDGET_HIERARCHY":
                    // If the view supplied no outcome identifier, a default one is built: today's
                    // version, version display on, and schema "SELECT". A supplied identifier is
                    // passed through unchanged.
                    return new SelectablePresenterKey(typeof(BudgetHierarchyPresenter), "BUDGET_HIERARCHY",
                        selectingViewArgs.OutcomeIdentifier ?? new BudgetHierarchyIdentifier
                        {
                            Version = DateTime.Today,
                            ShowVersions = true,
                            OutcomeSchemaID = "SELECT"
                        }, FrameType.AsDialog);
                case "load_form_access_for_organization":
                    return new SelectablePresenterKey(typeof(FormSFAcessPresenter));
                default:
                    // Any relation code not listed above falls back to the generic dictionary
                    // presenter, with the relation code itself as the dictionary key.
                    return new SelectablePresenterKey(typeof(BaseDictionaryPresenter), selectingViewArgs.RelationID);
            }
        }

        /// <summary>
        /// Подписка на события представления.
        /// </summary>
        protected override void SubscribeToViewEvents()
        {
            // Base subscriptions are made first and the two view events are added after them;
            // UnsubscribeFromViewEvents undoes this in reverse.
            base.SubscribeToViewEvents();

            View.BackgroundOperationAsync += OnBackgroundOperationAsync;
            View.OpenHierarchyRightsAsync += View_OpenHierarchyRightsAsync;
        }

        /// <summary>
        /// Метод отмены подписки от событий представления.
        /// </summary>
        protected override void UnsubscribeFromViewEvents()
        {
            // Удаление обработчиков событий из данных
            RemoveDataHandlers();
            // Data handlers are removed before the view events are unhooked, and base
            // unsubscription comes last, mirroring the subscribe order.
            View.BackgroundOperationAsync -= OnBackgroundOperationAsync;
            View.OpenHierarchyRightsAsync -= View_OpenHierarchyRightsAsync;
            base.UnsubscribeFromViewEvents();
        }

        /// <summary>
        /// Обработчик операций с файлами пользователя
        /// </summary>
        private async Task OnBackgroundOperationAsync(IUserView sender, ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            // Codes are lower-cased before matching, so "LOAD_USER_FILES" and "load_user_files"
            // take the same branch. A code matching no case is ignored without any message.
            switch (args.OperationCode.ToLowerInvariant())
            {
                case "load_user_files":
                    await LoadUserFilesAsync(args, cancellationToken);
                    break;
                case "attach_user_files":
                    await TryAttachFilesAsync(args, cancellationToken);
                    break;
                case "save_files_to_disk":
                    await TrySaveFilesToDiskAsync(args, cancellationToken);
                    break;
                case "save_files_changes":
                    await SaveFilesChangesAsync(cancellationToken);
                    break;
                case "load_task_statuses_rights":
                    await LoadStatusesAccessAsync(args, cancellationToken);
                    break;
                case "load_dictionary_rights":
                    await LoadDictionaryRightsAsync(args, cancellationToken);
                    break;
                case "load_bpms_divisions":
                    await LoadBpmsDivisionsRightsAsync(args, cancellationToken);
                    break;
                case "open_navigator_access":
                    // Navigator access opens only when the login row has a "UID" column holding a
                    // non-null, non-DBNull, non-empty value; otherwise the operation does nothing.
                    if (Model.LoginDescription.Table.Columns.Contains("UID") && !Model.LoginDescription["UID"].IsNullOrDBNullOrEmpty())
                    {
                        // An empty ObjCode with SettingMode.NavTab describes navigator-tab
                        // settings for the user whose UID is converted here, labelled with the
                        // login.
                        var identifier = new ObjAccessIdentifier
                        {
                            User = Convert.ToInt32(Model.LoginDescription["UID"]),
                            ObjCode = string.Empty,
                            Mode = SettingMode.NavTab,
                            Name = Model.Login
                        };

                        await m_objAccessPresenterRunner.OpenAndBuildAsync(DataSource, null, identifier, FrameType.AsDialog, cancellationToken: cancellationToken);
                    }
                    break;
                case "try_open_system_journal":
                    // With a log link present, the view is allowed to continue (for example to
                    // open the journal). Without one, the user gets an info box and the view is
                    // not notified.
                    if (Model.LogLink != null)
                    {
                        await View.AfterBackgroundOperationAsync(args, cancellationToken);
                    }
                    else
                    {
                        await ChooseBox.ShowAsync("Для данного пользователя нет истории активности", "Внимание", ChooseBoxButtons.OK, icon: ChooseIcons.Info, token: cancellationToken);
                    }
                    break;
                case "accept_request":
                    // Accepting works only for a model opened from a request (RequestLink > 0).
                    // The user table is marked modified so SaveAsync has changes to write, and the
                    // action is set to Edit before saving.
                    if (Model.OutcomeIdentifier.RequestLink > 0)
                    {
                        Model.TabUser.SetModified();
                        Model.CurrentModifyAction = ModifyAction.Edit;
                        await SaveAsync(null);
                    }
                    break;
                case "reject_request":
                    if (Model.OutcomeIdentifier.RequestLink > 0)
                    {
                        // Rejecting uses ModifyAction.Clear and does not mark the user table
                        // modified, unlike accept; it is also skipped when RequestLink is 0 or
                        // below.
                        Model.CurrentModifyAction = ModifyAction.Clear;
                        await SaveAsync(null);
                    }
                    break;
                case "set_admin_role":
                    await SetAdminRoleAsync(cancellationToken);
                    break;
                case "load_budget_tree":
                    await LoadBudgetTreeAsync(args, cancellationToken);
                    break;
                case "load_budget_tree_access":
                    await LoadBudgetTreeAccessAsync(args, cancellationToken);
                    break;
                case "load_budget_tree_access_actual":
                    await LoadBudgetTreeActualAccessAsync(args, cancellationToken);
                    break;
                case "load_budget_tree_access_period":
                    await LoadBudgetTreeAccessPeriodAsync(args, cancellationToken);
                    break;
                case "load_form_access":
                case "load_form_access_for_organization":
                    await LoadFormAccessAsync(args, cancellationToken);
                    break;
                case "change_of_rights_to_tables":
                    await ChangeRightsToTablesAsync(args, cancellationToken);
                    break;
                case "change_of_rights_to_columns":
                    await ChangeRightsToColumnsAsync(args, cancellationToken);
                    break;
                case "load_column_actual_rights":
                    await LoadColumnAccessActualAsync(args, cancellationToken);
                    break;
                case "unmark_history":
                    await UnmarkOrgsWithHistoryAsync(args, cancellationToken);
                    break;
                case "load_group_rights_tree":
                    await LoadGroupRightsTreeAsync(args, cancellationToken);
                    break;
                case "add_group_users_from_excel":
                    await AddGroupUsersFromExcelAsync(args, cancellationToken);
                    break;
                case "open_visual_schema_access":
                {
                    // The visual schema dialog receives a dictionary identifier whose only object
                    // link is the current user's link.
                    var identifier = new BaseDictionaryIdentifier
                    {
                        ObjectLinks = new List<int> { Model.Identifier.UserLink }
                    };

                    await m_visualSchemaAccessPresenterRunner.OpenAndBuildAsync(DataSource, null, identifier, FrameType.AsDialog, cancellationToken: cancellationToken);
                    break;
                }
            }
        }

        /// <summary>
        /// Загрузить список файлов пользователя
        /// </summary>
        private async Task LoadUserFilesAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            // Files are cached on the model. A non-null list means it was loaded before, so the
            // view is notified straight away without another trip to the model.
            if (Model.Files != null)
            {
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
                return;
            }

            try
            {
                // The model call receives the token created by TaskBuilder, not the
                // cancellationToken parameter; that parameter is only used for the view call
                // afterwards.
                await TaskBuilder.FromAsync(async (ct) => { await Model.LoadUserFilesAsync(ct); })
                    .RunInViewContext(ViewContext, "Загрузка списка файлов...");
                // The view is notified only after a successful load. If loading throws, the catch
                // reports the error and the view gets no AfterBackgroundOperationAsync call.
                await View.AfterBackgroundOperationAsync(args, cancellationToken);
            }
            catch (Exception ex)
            {
                // Exceptions are saved and shown to the user rather than rethrown, so the event
                // dispatcher sees a normal completion.
                Allabex.Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при загрузке списка файлов", ex);
            }
        }

        /// <summary>
        /// Прикрепить файлы к пользователю
        /// </summary>
        private async Task TryAttachFilesAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            // A null or empty path list ends the operation early with no save and no view
            // notification.
            if (args.ObjectCodes == null || args.ObjectCodes.Count == 0)
            {
                return;
            }

            try
            {
                // Each selected path becomes a value keyed by a fresh GetFakeLink() result, one
                // call per path, which is the form AttachFilesAndSaveUserAsync takes.
                var filePathes = args.ObjectCodes.ToDictionary(f => SvodConstants.GetFakeLink(), f => f);

                SvodSaveResult saveResult = await TaskBuilder.FromAsync(async (ct) => await Model.AttachFilesAndSaveUserAsync(filePathes, ct))
                    .RunInViewContext(ViewContext, "Сохранение файлов...");

                // The view is notified before the save result is examined, so it refreshes even
                // when the result carries an error.
                await View.AfterBackgroundOperationAsync(args, cancellationToken);

                // A result is forwarded to the view only when it exists and ErrorID is non-zero; a
                // null result or ErrorID 0 leads to no further call.
                if (saveResult != null && saveResult.ErrorID != 0)
                {
                    await View.OnOutcomeSavedAsync(saveResult, cancellationToken);
                }
            }
            catch (Exception ex)
            {
                Allabex.Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при прикреплении файлов к отчету", ex);
            }
        }

        /// <summary>
        /// Загрузить файлы на локальный диск
        /// </summary>
        private async Task TrySaveFilesToDiskAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken)
        {
            // The view must put a List<LoadFileDescription> under "files" in Additional. This
            // method has no try/catch, so a missing key or wrong type throws to the dispatcher.
            var files = (List<LoadFileDescription>)args.Additional["files"];
            var argsList = new List<SvodLoadFileArguments>();

            foreach (var file in files)
            {
                // Each requested file is matched to its row in Model.Files by LINK_FILE. This
                // relies on the file list having been loaded, for example by load_user_files.
                DataRow fileRow = Model.Files.SelectRow($"[LINK_FILE] = {file.FileLink}");
                // Download arguments combine the user link, the file's row, and the target stream
                // and path the view supplied for that file.
                SvodLoadFileArguments fileArgs = Model.GetFileLoadArguments(Model.OutcomeIdentifier.UserLink, fileRow, file.OutputStream, file.PathToSave);
                argsList.Add(fileArgs);
            }
            
            // All files are handed over in one call, so the whole batch is downloaded by a single
            // FilesTasks operation.
            await m_filesTasks.LoadFileAsync(this, argsList, cancellationToken);
        }

        /// <summary>
        /// Сохранить изменения в файлах пользователя
        /// </summary>
        private async Task SaveFilesChangesAsync(CancellationToken cancellationToken)
        {
            try
            {
                // File edits are saved through the model inside the view context, with the same
                // status caption used when attaching files.
                SvodSaveResult saveResult = await TaskBuilder.FromAsync(async (ct) => await Model.SaveFilesChangesAsync(ct))
                    .RunInViewContext(ViewContext, "Сохранение файлов...");

                // As in attaching, only a result with non-zero ErrorID is passed to
                // OnOutcomeSavedAsync.
                if (saveResult != null && saveResult.ErrorID != 0)
                {
                    await View.OnOutcomeSavedAsync(saveResult, cancellationToken);
                }

                // Instead of the original args, the view receives a new args object with code
                // "load_user_files", so it refreshes its file list as after a load. Model.Files is
                // not reloaded here.
                await View.AfterBackgroundOperationAsync(new ObjectGroupOperationEventArgs { OperationCode = "load_user_files" }, cancellationToken);
            }
            catch (Exception ex)
            {
                Allabex.Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, "Ошибка при сохранении списка файлов", ex);
            }
        }
    }
}
