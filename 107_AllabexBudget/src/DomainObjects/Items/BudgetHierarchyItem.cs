using System;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Budget.DomainObjects.Items
{
    /// <summary>
    /// A node of the budget hierarchy tree: a navigation item that is a budget or an account.
    /// </summary>
    [Serializable]
    public class BudgetHierarchyItem : NavigationItem
    {
        public BudgetNodeType BudgetNodeType { get; set; }
    }
}
