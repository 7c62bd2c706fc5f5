using System.Collections.Generic;
using Allabex.Core.Views.UI.Abstract;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.BudgetHierarchy
{
    /// <summary>
    /// View of the budget hierarchy export screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IBudgetHierarchyExportView : IBaseDoExportView
    {
        List<int> CheckedLinks { get; }
    }
}
