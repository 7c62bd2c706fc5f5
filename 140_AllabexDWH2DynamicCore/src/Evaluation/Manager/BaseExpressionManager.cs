using System.Collections.Generic;

using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Evaluation.Model;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;

namespace Allabex.DWH2.Dynamic.Core.Evaluation.Manager
{
    /// <summary>
    /// Makes expressions and answers the expression editor's catalogue questions; the expressions it
    /// makes run their queries through the manager's handler.
    /// </summary>
    public abstract class BaseExpressionManager
    {
        /// <summary>
        /// Runs the queries of the expressions this manager made (fills the args' table).
        /// </summary>
        public event System.EventHandler<QueryExecuteArgs> QueryExecuting;

        public abstract IExpression ResolveExpression(string systemExpression, IEvalTree evalTree, IEvalArgument evalArgument = null, AttributeDataType resultType = null);

        protected abstract IExpression ResolveExpression(string systemExpression, string displayExpression, IEvalTree evalModel, List<IEvalArgument> usedArguments, IEvalArgument evalArgument, AttributeDataType resultType);

        public abstract FunctionDescription GetFunctionDescription(string functionKey);

        public abstract IEnumerable<string> GetFunctions(FunctionCategory category);

        public abstract IEnumerable<string> GetOperators(OperatorCategory category);

        public abstract IEnumerable<string> GetConstants();

        public abstract ConstantDescription GetConstantDescription(string key);

        public abstract void InitializeExpressionSettings();

        protected abstract string ResolveArgumentKey(IEvalArgument argument);

        protected abstract bool ExistsFunction(string functionKey);

        /// <summary>
        /// Joins the expression's queries to the manager's handler.
        /// </summary>
        protected void PrepareExpression(IExpression expression)
        {
            if (expression is BaseExpression baseExpression)
                baseExpression.QueryExecuting += (sender, args) => QueryExecuting?.Invoke(sender, args);
        }
    }
}
