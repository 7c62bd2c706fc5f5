namespace Allabex.DWH2.Dynamic.Core.Evaluation
{
    /// <summary>
    /// Category of an operator in the expression editor's catalogue.
    /// </summary>
    public enum OperatorCategory : byte
    {
        Unknown,
        Arithmetic,
        Comparison,
        Logical
    }
}
