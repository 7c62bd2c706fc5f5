namespace Allabex.DWH2.Dynamic.Core.Evaluation
{
    /// <summary>
    /// SQL dialect an expression is translated to.
    /// </summary>
    public enum ExpressionSyntax
    {
        MsSql,
        Oracle
    }
}
