using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Svod.Utils.Structures.BudgetHierarchy
{
    /// <summary>
    /// A node of the tree of budgets and organisations: a budget, or an organisation of a budget (then
    /// <see cref="IsOrganizationNode"/>), with the link of its node in the tree.
    /// </summary>
    public class BudgetTreeNodeItem : NavigationItem
    {
        /// <summary>Link of the node in the tree of budgets and organisations.</summary>
        public int? NodeLink { get; set; }

        public int BudgetLink { get; set; }

        public string BudgetCode { get; set; }

        public string BudgetName { get; set; }

        /// <summary>The node stands for an organisation (not for a budget).</summary>
        public bool IsOrganizationNode { get; set; }

        public int OrganizationLink { get; set; }

        public string OrganizationName { get; set; }

        /// <summary>Link of the type of the organisation.</summary>
        public int OrganizationTypeLink { get; set; }

        /// <summary>Code of the organisation as a participant of the budget process (PPP).</summary>
        public string OrganizationPPP { get; set; }
    }
}
