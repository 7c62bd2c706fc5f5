using Allabex.DWH2.Dynamic.Core.Evaluation.Args;

namespace Allabex.DWH2.Evaluation.Models
{
    /// <summary>
    /// The value of an argument in one calculation (a list of values inside an aggregate).
    /// </summary>
    public class EvalArgumentValue : IEvalArgumentValue
    {
        public EvalArgumentValue(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
