/*
 * Detaches the view's save-button handlers from whichever user-administration data objects the
 * model has loaded, and builds an HTML report of which users hold rights at a point in the budget
 * hierarchy. The report handler loads the user list through the data proxy, gives its columns
 * captions, renders it with the current user's custom CSS and shows it in the view. Loading runs
 * under the view context, and any failure goes to the shared error handler. The remaining members
 * are one-line async wrappers that pass a cancellation token on to the model or proxy, so they can
 * be handed around as delegates.
 */
using Allabex.Core.Data;
using Allabex.Core.DomainControllers.Abstract.Multithreading;
using Allabex.Core.Views.ViewStates;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Admin;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Constants;
using Allabex.Svod.Utils.Html;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.Views.UI.Admin;
using Allabex.Svod.Views.UI.BudgetHierarchy;
using Allabex.Utilities;
using System.Data;
using System.ServiceModel;
using Allabex.Core.Views.Multithreading;
using static Allabex.Svod.Utils.Utils.ExceptionUtils;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin;

public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
{
    /// <summary>
    /// Each data object is checked for null because only tabs that have been loaded hold data, and
    /// the view is never asked to detach from a null object.
    /// </summary>
    private void RemoveDataHandlers()
    {
        if (Model.TabUser != null)
        {
            View.RemoveSaveButtonHandler(Model.TabUser);
        }

        if (Model.TabUserGroups != null)
        {
            View.RemoveSaveButtonHandler(Model.TabUserGroups);
        }

        if (Model.TabRoleStructure != null)
        {
            View.RemoveSaveButtonHandler(Model.TabRoleStructure);
        }

        if (Model.FormAccess != null)
        {
            View.RemoveSaveButtonHandler(Model.FormAccess);
        }

        // Table rights and column rights sit as the first two tables of one data set, so both
        // handlers are removed, and the set is expected to hold at least two tables once it
        // exists.
        if (Model.TablesAndColumnsAccess != null)
        {
            View.RemoveSaveButtonHandler(Model.TablesAndColumnsAccess.Tables[0]);
            View.RemoveSaveButtonHandler(Model.TablesAndColumnsAccess.Tables[1]);
        }

        if (Model.BudgetTreeAccess != null)
        {
            View.RemoveSaveButtonHandler(Model.BudgetTreeAccess);
        }

        if (Model.BudgetTreeAccessPeriod != null)
        {
            View.RemoveSaveButtonHandler(Model.BudgetTreeAccessPeriod);
        }
        if (Model.StatusesAccess != null)
        {
            View.RemoveSaveButtonHandler(Model.StatusesAccess);
        }

        if (Model.DictAccess != null)
        {
            View.RemoveSaveButtonHandler(Model.DictAccess);
        }
        if (Model.BPMSDivisionsAccess != null)
        {
            View.RemoveSaveButtonHandler(Model.BPMSDivisionsAccess);
        }
        if (Model.GroupRightTree != null)
        {
            View.RemoveSaveButtonHandler(Model.GroupRightTree);
        }
    }

    private async Task View_OpenHierarchyRightsAsync(IUserView sender, OpenUsersListEventArgs args, CancellationToken token)
    {
        try
        {
            // The loading lambda runs inside the view context with a progress message, and the
            // finished HTML string is returned before ShowHtmlProtocol is called.
            var text = await TaskBuilder.FromAsync(async ct =>
            {
                // The link of the user being edited is sent as the budget tree link, together with
                // the mode, date, tree links and version from the event args.
                var budgetTreeLink = (int)Model.OutcomeIdentifier.UserLink;
                var users = await LoadDataProxy.GetUsersListAsync(DataSource, args.Mode, args.Date, args.TreeLinks, args.VersionLink, budgetTreeLink, ct);
                // Maps the three result columns (login, level, access flag) to the captions shown
                // in the report header.
                var visualSchema = new Dictionary<String, String>
                {
                    {"LOGINAME", "Имя пользователя"},
                    {"LEVEL", "Уровень"},
                    {"IS_PERMIT", "Доступ"},
                };
                // The current user is fetched only so the report is styled with that user's custom
                // CSS.
                var currentUser = await SvodUserAccessor.GetCurrentUserAsync(ct);
                return SvodHtmlProtocol.GetHtmlProtocol(users, visualSchema, args.Text, currentUser.HtmlCustomCss).ToString();
            }).RunInViewContext(ViewContext, "Получение списка пользователей...");
            View.ShowHtmlProtocol(text, "Иерархия прав");
        }
        catch (Exception ex)
        {
            // Every exception, cancellation included, is saved against the data source and shown,
            // so the handler does not throw back into the view.
            Svod.Utils.Utils.ExceptionUtils.SaveAndShowError(DataSource, ex.Message, ex);
        }
    }
    
    /// <summary>
    /// Each wrapper passes the token on unchanged and differs only in which model method it awaits.
    /// </summary>
    async Task LoadUserFilesAsync(CancellationToken ct) => await Model.LoadUserFilesAsync(ct);

    async Task<SvodSaveResult> SaveUserFilesAsync(CancellationToken ct) => await Model.SaveFilesChangesAsync(ct);

    async Task LoadAccessFormAccessAsync(CancellationToken ct) => await Model.LoadFormAccessAsync(cancellationToken: ct);

    async Task LoadColumnAccessAsync(CancellationToken ct) => await Model.LoadColumnsReadOnlyRightsAsync(ct);

    async Task LoadUserIsAdminAsync(CancellationToken ct) => await Model.CheckLocalAdminAsync(ct);

    async Task LoadOrganizationRightsAsync(CancellationToken ct) => await Model.LoadOrganizationRightsAsync(ct);

    async Task LoadOrganizationActualRightsAsync(CancellationToken ct) => await Model.LoadOrganizationActualRightsAsync(ct);

    async Task LoadOrganizationRightsPeriodAsync(CancellationToken ct) => await Model.LoadOrganizationRightsPeriodAsync(ct);

    async Task UnmarkAllOrgsWithHistoryAsync(CancellationToken ct) => await Model.UnmarkAllOrgsWithHistoryAsync(ct);

    /// <summary>
    /// Unlike the model wrappers, this returns the group right tree table straight from the proxy,
    /// keyed by the model's load link and application mode as an int.
    /// </summary>
    private async Task<DataTable> LoadGroupRightTreeAsync(CancellationToken ct) => await LoadDataProxy.GetGroupRightTreeAsync(DataSource, Model.LoadLink, (int)Model.AppMode, ct);

    async Task LoadStatusesAccessAsync(CancellationToken ct) => await Model.LoadStatusesAccessAsync(ct);

    async Task LoadDictAccessAccessAsync(CancellationToken ct) => await Model.LoadDictionariesAccessAsync(ct);

    async Task LoadBpmsDivisionsAccessAsync(CancellationToken ct) => await Model.LoadBPMSDivisionsAsync(ct);

    async Task ManageAdminRoleAsync(CancellationToken ct) => await Model.ManageAdminRoleAsync(ct);
}
