namespace Allabex.Svod.DomainObjects.Items
{
    /// <summary>
    /// A node of the tree of budgets and organisations (a version of the budget hierarchy): the node
    /// itself, its budget and, for an organisation's node, the organisation.
    /// </summary>
    [Serializable]
    public class BudgetHierarchyItem
    {
        /// <summary>The node of the tree.</summary>
        public int BudgetHierarchyLink { get; set; }

        public BudgetHierarchyItemType Type { get; set; }

        public int? BudgetLink { get; set; }

        public string BudgetCode { get; set; }

        public int OrganizationLink { get; set; }

        public string OrganizationName { get; set; }

        /// <summary>The code of the organisation in the list of participants of the budget process (PPP).</summary>
        public string OrganizationPPP { get; set; }

        /// <summary>Whether the organisation is closed.</summary>
        public bool IsClosed { get; set; }
    }
}
