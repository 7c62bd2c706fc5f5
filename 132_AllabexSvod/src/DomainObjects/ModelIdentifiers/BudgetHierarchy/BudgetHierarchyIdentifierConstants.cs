namespace Allabex.Svod.DomainObjects.ModelIdentifiers.BudgetHierarchy
{
    /// <summary>
    /// The relation of the budget hierarchy picker and the columns of the rows it returns.
    /// </summary>
    public static class BudgetHierarchyIdentifierConstants
    {
        public const string CONTEXT_KEY = "BUDGET_HIERARCHY";
        public const string COLUMN_NAME_LINK_BUDGET = "LINK_BUDGET";
        public const string COLUMN_NAME_BUDGET_CODE = "BUDGET_CODE";
        public const string COLUMN_NAME_BUDGET_NAME = "BUDGET_NAME";
        public const string COLUMN_NAME_LINK_ORGANIZATION = "LINK_ORGANIZATION";
        public const string COLUMN_NAME_ORGANIZATION_CODE = "ORGANIZATION_CODE";
        public const string COLUMN_NAME_ORGANIZATION_NAME = "ORGANIZATION_NAME";
    }
}
