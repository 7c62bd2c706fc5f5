namespace Allabex.DWH2.Dynamic.Core.Evaluation.Args
{
    /// <summary>
    /// The value an argument takes in one calculation (a list of values for an aggregate).
    /// </summary>
    public interface IEvalArgumentValue
    {
        object Value { get; }
    }
}
