using System;
using System.Collections.Generic;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Utils;

namespace Allabex.DWH2.Dynamic.Core.Evaluation
{
    /// <summary>
    /// A parsed expression: compile (type check), calculate on argument values, translate to SQL.
    /// </summary>
    public interface IExpression
    {
        string SystemExpression { get; }

        bool ContainsAggregates { get; }

        void Compile(out EvaluationException ex);

        void Calculate(Dictionary<IEvalArgument, IEvalArgumentValue> argumentValues, out Exception exception, out object value);

        string Translate(ExpressionSyntax syntax, ISimpleValueProvider valueProvider = null, ExpressionMode mode = ExpressionMode.Default);

        string ToXmlString(bool isFilterMode);
    }
}
