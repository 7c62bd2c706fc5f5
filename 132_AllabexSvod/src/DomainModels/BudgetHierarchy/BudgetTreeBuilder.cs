using System.Data;
using Allabex.Core.Data;

namespace Allabex.Svod.DomainModels.BudgetHierarchy
{
    /// <summary>
    /// Makes the tree of organisations and budgets of a version ready to show: its nodes get the
    /// codes and names of their budgets, organisations and organisation types from the dictionaries.
    /// </summary>
    public class BudgetTreeBuilder
    {
        public Task<DataTable> ConfigureVersionsTableAsync(DataSource dataSource, DataTable tree, DataTable budgets, DataTable organizations,
            DataTable organizationTypes, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(BudgetHierarchyModel2.ConfigureVersionsTable(tree, budgets, organizations, organizationTypes));
        }
    }
}
