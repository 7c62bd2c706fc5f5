namespace Allabex.Svod.Views.ViewStates
{
    /// <summary>
    /// How the filters set on the columns of a dictionary's grid join: a record must pass all of them
    /// (AND) or any one of them (OR).
    /// </summary>
    public enum GridColumnFiltersLogicalOperator
    {
        AND,
        OR
    }
}
