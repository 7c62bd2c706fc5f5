using System;
using System.Collections.Generic;
using System.Linq;
using Allabex.DWH2.Dynamic.Core.Data;

using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Evaluation.Model;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;
using Allabex.DWH2.Dynamic.Core.Utils;

namespace Allabex.DWH2.Dynamic.Core.Evaluation
{
    /// <summary>
    /// Base of the expressions: the system text (arguments written by key), the user text
    /// (arguments written by caption), the model and argument the expression belongs to, the
    /// arguments it uses, and the queries it asks its host to run.
    /// </summary>
    [Serializable]
    public abstract class BaseExpression : IExpression
    {
        protected BaseExpression(IEvalTree evaluationModel, string systemExpression, IEvalArgument evalArgument, AttributeDataType resultType)
        {
            EvaluationModel = evaluationModel;
            SystemExpression = systemExpression;
            EvalArgument = evalArgument;
            ResultType = resultType;
            UsedAttributeArguments = new List<IEvalArgument>();
        }

        public IEvalTree EvaluationModel { get; }

        public string SystemExpression { get; }

        public string UserExpression { get; set; }

        public IEvalArgument EvalArgument { get; }

        public AttributeDataType ResultType { get; }

        public List<IEvalArgument> UsedAttributeArguments { get; }

        public bool IsServerExpression { get; set; }

        /// <summary>
        /// Pattern of an argument reference in the system text: the argument's key.
        /// </summary>
        public virtual string ArgumentFinder => "(?<key>[^{}]+)";

        public abstract bool ContainsAggregates { get; }

        /// <summary>
        /// Raised when the expression needs a query run (the host fills the args' table).
        /// </summary>
        public event EventHandler<QueryExecuteArgs> QueryExecuting;

        /// <summary>
        /// Builds the user text from the system text: each argument key the model knows is
        /// replaced by its caption; the used arguments are gathered.
        /// </summary>
        protected void InitializeDisplayExpression()
        {
            var text = SystemExpression ?? string.Empty;
            var regex = new System.Text.RegularExpressions.Regex(ArgumentFinder);
            UserExpression = regex.Replace(text, match =>
            {
                var argument = EvaluationModel?.FindArgument(ToArgumentKey(match.Value));
                if (argument == null)
                    return match.Value;
                if (!UsedAttributeArguments.Contains(argument))
                    UsedAttributeArguments.Add(argument);
                return "{" + argument.Caption + "}";
            });
        }

        protected abstract string ToArgumentKey(string finder);

        protected void OnExecuteQuery(QueryExecuteArgs args)
        {
            var handler = QueryExecuting;
            if (handler == null)
                throw new DynamicException("Нет обработчика выполнения запроса выражения");
            handler(this, args);
        }

        public abstract string ToXmlString(bool isFilterMode);

        public abstract void Compile(out EvaluationException ex);

        public abstract void Calculate(Dictionary<IEvalArgument, IEvalArgumentValue> argumentValues, out Exception exception, out object value);

        public abstract IEnumerable<IEvalArgument> GetInAggregateArguments();

        public abstract string Translate(ExpressionSyntax syntax, ISimpleValueProvider valueProvider = null, ExpressionMode mode = ExpressionMode.Default);
    }
}
