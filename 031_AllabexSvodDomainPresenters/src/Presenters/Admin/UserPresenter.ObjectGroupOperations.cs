/*
 * Routes operation codes raised by the user administration view to this presenter's handlers for
 * files, rights, budget trees, requests and access windows. The code is lower-cased before
 * matching, and a code with no matching case does nothing. Most cases pass the event args and
 * cancellation token to a single helper. A few cases build an identifier from the model and open a
 * separate ad hoc frame. The request cases set the model's modify action and then save.
 */
#nullable enable
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.Core.Utils;
using Allabex.Core.Views.Abstract.Frame;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Dictionary.SystemDictions;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.Dictionary.Abstract;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
    {
        /// <summary>
        /// Handles one operation per call. It completes when the chosen handler or window-opening
        /// call completes, and returns at once for an unmatched code.
        /// </summary>
        private async Task OnObjectGroupOperationAsync(ObjectGroupOperationEventArgs args, CancellationToken cancellationToken = default)
        {
            // Because of ToLowerInvariant, "Save_Files_To_Disk" and "save_files_to_disk" reach the
            // same case. Every case label below is written in lower case so that it can match.
            switch (args.OperationCode.ToLowerInvariant())
            {
                case "attach_user_files":
                    await TryAttachFilesAsync(args, cancellationToken);
                    break;
                case "save_files_to_disk":
                    await TrySaveFilesToDiskAsync(args, cancellationToken);
                    break;
                case "save_files_changes":
                    // Only the token is passed here, because this handler takes no event args.
                    await SaveFilesChangesAsync(cancellationToken);
                    break;
                case "load_task_statuses_rights":
                    await LoadStatusesAccessAsync(args, cancellationToken);
                    break;
                case "load_column_actual_rights":
                    await LoadColumnAccessActualAsync(args, cancellationToken);
                    break;
                case "open_visual_schema_access":
                    {
                        // The access window is limited to the edited user by passing that user's
                        // UserLink as the only object link.
                        var identifier = new BaseDictionaryIdentifier()
                        {
                            ObjectLinks = new List<int>(1)
                            {
                                Model.Identifier.UserLink
                            }
                        };
                        // Opens the visual schema access window as an AdHoc frame over the same
                        // DataSource, passing through the caller's cancellation token.
                        await m_visualSchemaAccessPresenterRunner.OpenAndBuildAsync(DataSource, null, identifier, FrameType.AdHoc, null, null, null, null, default(LoadOutcomeMode?), cancellationToken: cancellationToken);
                    }
                    break;
                case "load_dictionary_rights":
                    await LoadDictionaryRightsAsync(args, cancellationToken);
                    break;
                case "load_group_rights_tree":
                    await LoadGroupRightsTreeAsync(args, cancellationToken);
                    break;
                case "load_bpms_divisions":
                    await LoadBpmsDivisionsRightsAsync(args, cancellationToken);
                    break;
                case "open_navigator_access":
                    {
                        // Navigator access needs the login's UID. If the UID column is missing or
                        // holds null, DBNull or empty, the switch is left without opening
                        // anything.
                        if (!Model.LoginDescription.Table.Columns.Contains("UID") || Allabex.Utilities.Utils.IsNullOrDBNullOrEmpty(Model.LoginDescription["UID"]))
                        {
                            break;
                        }
                        // UID is converted with Convert.ToInt32, so a value that is not numeric
                        // throws here rather than opening the window.
                        ObjAccessIdentifier navigatorAccessIdentifier = new ObjAccessIdentifier
                        {
                            User = Convert.ToInt32(Model.LoginDescription["UID"]),
                            ObjCode = string.Empty,
                            Mode = SettingMode.All,
                            Name = Model.Login
                        };
                        await m_objAccessPresenterRunner.OpenAndBuildAsync(DataSource, null, navigatorAccessIdentifier, FrameType.AdHoc, null, null, null, null, default(LoadOutcomeMode?), cancellationToken: cancellationToken);
                    }
                    break;
                case "try_open_system_journal":
                    // The journal is opened through the view only when the model has a log link.
                    // Otherwise a warning box says there is no activity history, and nothing else
                    // happens.
                    if (Model.LogLink.HasValue)
                    {
                        await View.AfterBackgroundOperationAsync(args, cancellationToken);
                    }
                    else
                    {
                        await ChooseBox.ShowAsync("Для данного пользователя нет истории активности", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Warning, cancellationToken);
                    }
                    break;
                case "load_budget_tree_access":
                    await LoadBudgetTreeAccessAsync(args, cancellationToken);
                    break;
                case "accept_request":
                    // Accept works only on a model opened from a request. A RequestLink of zero or
                    // less makes this case a no-op.
                    if (Model.OutcomeIdentifier.RequestLink <= 0)
                    {
                        break;
                    }
                    // Accept forces the user table into a modified state before saving. Reject
                    // below skips this step and saves with only the action changed.
                    DataSetUtils.SetModified(Model.TabUser, (string?)null);
                    Model.CurrentModifyAction = ModifyAction.Accept;
                    // The modify action is set on the model before this call, so it is already in
                    // place while SaveAsync runs.
                    await SaveAsync(null, null, default);
                    break;
                case "reject_request":
                    // This check matches the accept case: without a positive RequestLink, reject
                    // does nothing.
                    if (Model.OutcomeIdentifier.RequestLink <= 0)
                    {
                        break;
                    }
                    Model.CurrentModifyAction = ModifyAction.Reject;
                    await SaveAsync(null, null, default);
                    break;
                case "set_admin_role":
                    await SetAdminRoleAsync(cancellationToken);
                    break;
                case "unmark_history":
                    await UnmarkOrgsWithHistoryAsync(args, cancellationToken);
                    break;
                case "load_budget_tree":
                    await LoadBudgetTreeAsync(args, cancellationToken);
                    break;
                // Both codes go to the same handler with the same args.
                case "load_form_access":
                case "load_form_access_for_organization":
                    await LoadFormAccessAsync(args, cancellationToken);
                    break;
                case "load_budget_tree_access_actual":
                    await LoadBudgetTreeActualAccessAsync(args, cancellationToken);
                    break;
                case "load_budget_tree_access_period":
                    await LoadBudgetTreeAccessPeriodAsync(args, cancellationToken);
                    break;
                case "change_of_rights_to_tables":
                    await ChangeRightsToTablesAsync(args, cancellationToken);
                    break;
                case "add_group_users_from_excel":
                    await AddGroupUsersFromExcelAsync(args, cancellationToken);
                    break;
                case "change_of_rights_to_columns":
                    await ChangeRightsToColumnsAsync(args, cancellationToken);
                    break;
                case "load_user_files":
                    await LoadUserFilesAsync(args, cancellationToken);
                    break;
            }
        }
    }
}
