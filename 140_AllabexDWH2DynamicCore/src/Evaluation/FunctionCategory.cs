namespace Allabex.DWH2.Dynamic.Core.Evaluation
{
    /// <summary>
    /// Category of a built-in function in the expression editor's catalogue.
    /// </summary>
    public enum FunctionCategory : byte
    {
        NotCategorized,
        Math,
        String,
        Date,
        Logical,
        Aggregate,
        System
    }
}
