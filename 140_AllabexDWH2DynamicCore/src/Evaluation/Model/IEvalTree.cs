using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Schema.Model.Client;

namespace Allabex.DWH2.Dynamic.Core.Evaluation.Model
{
    /// <summary>
    /// The model an expression is evaluated in: its schema and the arguments it offers by key.
    /// </summary>
    public interface IEvalTree
    {
        ClientSchema Schema { get; }

        IEvalArgument FindArgument(string key);
    }
}
