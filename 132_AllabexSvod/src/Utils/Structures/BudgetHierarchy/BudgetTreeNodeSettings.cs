namespace Allabex.Svod.Utils.Structures.BudgetHierarchy
{
    /// <summary>
    /// How a tree of budgets and organisations is built: four switches, which nodes it shows
    /// (<see cref="ShowMode"/>), a fifth switch and the order of its nodes (<see cref="SortType"/>). The callers pass
    /// the switches off; what each stands for is shown in no part, so they are only kept.
    /// </summary>
    public class BudgetTreeNodeSettings
    {
        public BudgetTreeNodeSettings(bool flag1, bool flag2, bool flag3, bool flag4, BudgetHierarchyShowMode showMode, bool flag5,
            BudgetHierarchySortType sortType)
        {
            Flags = new[] { flag1, flag2, flag3, flag4, flag5 };
            ShowMode = showMode;
            SortType = sortType;
        }

        /// <summary>The five switches, in the order they were given.</summary>
        public bool[] Flags { get; }

        public BudgetHierarchyShowMode ShowMode { get; }

        public BudgetHierarchySortType SortType { get; }
    }
}
