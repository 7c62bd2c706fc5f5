using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.Utils.Structures;
using Allabex.Svod.DomainModels.Admin;
using Allabex.Svod.Views.UI.Admin;

namespace Allabex.Svod.DomainPresenters.Presenters.Admin
{
    /// <summary>
    /// The loaders the user screen runs behind its progress messages: each hands the work to the
    /// user's model or to the data proxy.
    /// </summary>
    public partial class UserPresenter : BaseSvodPresenter<IUserView, UserModel>
    {
        /// <summary>The administrator's own rights on the tree of organisations and budgets (the items he may give).</summary>
        private async Task LoadDropDownItemslAsync(CancellationToken cancellationToken) => await Model.CheckLocalAdminAsync(cancellationToken);

        private async Task LoadTreeRightsAsync(CancellationToken cancellationToken) => await Model.LoadOrganizationRightsAsync(cancellationToken);

        private async Task LoadTreePeriodRightsAsync(CancellationToken cancellationToken) => await Model.LoadOrganizationRightsPeriodAsync(cancellationToken);

        private async Task LoadTreeActualRightsAsync(CancellationToken cancellationToken) => await Model.LoadOrganizationActualRightsAsync(cancellationToken);

        private async Task LoadColumnRightsAsync(CancellationToken cancellationToken) => await Model.LoadColumnsReadOnlyRightsAsync(cancellationToken);

        private async Task LoadBPMSDivisionsAccessAsync(CancellationToken cancellationToken) => await Model.LoadBPMSDivisionsAsync(cancellationToken);

        /// <summary>Writes the changes of the user's file list.</summary>
        private async Task<SvodSaveResult> SaveFilesOnlyAsync(CancellationToken cancellationToken) => await Model.SaveFilesChangesAsync(cancellationToken);

        /// <summary>No file shows which operation the screen runs here.</summary>
        private Task ExecuteOperationOnlyAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException("Операция экрана пользователя не известна.");
        }

        /// <summary>No file shows how the tables are set up from the given values.</summary>
        private void InitializeTable(Dictionary<int, object> keyValues)
        {
            throw new NotSupportedException("Настройка таблиц прав пользователя по переданным значениям не известна.");
        }

        /// <summary>The versions of the tree of organisations and budgets.</summary>
        private DataTable GetVersions() => LoadDataProxy.GetBudgetTreeVersionsListAsync(DataSource).GetAwaiter().GetResult();

        private DataTable GetAllBudgets() => LoadDataProxy.GetDictBudgetsAsync(DataSource).GetAwaiter().GetResult();

        private DataTable GetAllOrganizations() => LoadDataProxy.GetDictOrganizationsAsync(DataSource).GetAwaiter().GetResult();

        private DataTable GetOrganizationTypes() => LoadDataProxy.GetDictOrgTypesAsync(DataSource).GetAwaiter().GetResult();

        /// <summary>The tree of the version <paramref name="versionLink"/> (the version ends at <paramref name="date"/>).</summary>
        private DataTable GetTreeData(int versionLink, DateTime date) => LoadDataProxy.GetBudgetTreeForAdminAsync(DataSource, versionLink).GetAwaiter().GetResult();

        /// <summary>The tree with the names of its budgets, organisations and organisation types.</summary>
        private DataTable FillTreeData(DataTable tree, DataTable budgets, DataTable organizations, DataTable organizationTypes)
            => m_budgetTreeBuilder.ConfigureVersionsTableAsync(DataSource, tree, budgets, organizations, organizationTypes).GetAwaiter().GetResult();
    }
}
