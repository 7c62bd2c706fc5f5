using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;

namespace Allabex.DWH2.Dynamic.Core.Evaluation.Args
{
    /// <summary>
    /// An argument of an expression: referenced by its key in the system text, shown by its caption, typed.
    /// </summary>
    public interface IEvalArgument
    {
        string Key { get; }

        string Caption { get; }

        AttributeDataType Type { get; }
    }
}
