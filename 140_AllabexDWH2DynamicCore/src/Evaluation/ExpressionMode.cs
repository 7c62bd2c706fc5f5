namespace Allabex.DWH2.Dynamic.Core.Evaluation
{
    /// <summary>
    /// How an expression is rendered to SQL: Default renders predicates and literals,
    /// Calculation renders values (attributes as columns, booleans as 0/1).
    /// </summary>
    public enum ExpressionMode
    {
        Default,
        Calculation
    }
}
