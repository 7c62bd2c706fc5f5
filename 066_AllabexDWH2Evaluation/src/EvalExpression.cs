/*
 * Wraps a text expression in a parsed tree and exposes compile, calculate, translate and XML
 * serialization over it. Each constructor ends by calling Parse, which builds a ParsingTree from
 * SystemExpression and the used attribute arguments and gives the tree a back-reference to this
 * object. Compile and Calculate both go through the tree's CompileTree, and Calculate then runs
 * CalculateTree with the caller's argument values. In the system text, arguments are wrapped in
 * braces; ArgumentFinder adds the braces and ToArgumentKey strips them. The server-facing form is
 * XML: GetSystemExpression reads it during construction and ToXmlString writes it back.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Allabex.DWH2.Dynamic.Core.Data;
using Allabex.DWH2.Dynamic.Core.Utils;
using Allabex.DWH2.Dynamic.Core.Evaluation;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using Allabex.DWH2.Dynamic.Core.Evaluation.Model;
using Allabex.DWH2.Dynamic.Core.Schema.Model.Client;
using Allabex.DWH2.Dynamic.Core.Schema.Types;
using Allabex.DWH2.Dynamic.Core.Schema.Types.Client;
using Allabex.DWH2.Evaluation.ParserTree;
#endregion

namespace Allabex.DWH2.Evaluation
{
    [Serializable]
    public sealed class EvalExpression : BaseExpression
    {
        #region Properties
        /// <summary>
        /// Parse replaces this on each call. It is public, so the members below that read it check
        /// it for null.
        /// </summary>
        public ParsingTree EvaluationTree;

        public override string ArgumentFinder
        {
            get
            {
                // Wraps the base finder in braces, so a base value X becomes {X}. This matches how
                // GetSystemExpression marks arguments, and ToArgumentKey reverses it.
                return "{" + base.ArgumentFinder + "}";
            }
        }

        public override bool ContainsAggregates
        {
            // Without a tree there are no aggregates, so this is false.
            get { return this.EvaluationTree != null && this.EvaluationTree.ContainsAggregates; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Takes the expression in its server XML form and converts it to system text through
        /// GetSystemExpression before the base constructor runs. It then initializes the display
        /// expression and parses.
        /// </summary>
        public EvalExpression(string expression, IEvalTree evalModel, IEvalArgument evalArgument, AttributeDataType resultType)
            : base(evalModel,GetSystemExpression(expression), evalArgument, resultType )
        {
            InitializeDisplayExpression();
            this.Parse();
        }

        /// <summary>
        /// Builds a tree with no model, argument or result type, for plain system text.
        /// </summary>
        public EvalExpression(string expression) : base(null, expression, null, null) { this.Parse(); }  
        
        /// <summary>
        /// Takes system text directly. The used arguments are added before Parse because Parse
        /// hands UsedAttributeArguments to the new tree.
        /// </summary>
        public EvalExpression(string expression, string userExpression, IEvalTree evalModel, List<IEvalArgument> usedArguments, IEvalArgument evalArgument, AttributeDataType resultType)
            : base(evalModel, expression, evalArgument, resultType)
        {
            this.UserExpression = userExpression;

            if (usedArguments != null)
            {
                this.UsedAttributeArguments.AddRange(usedArguments);
            }
            this.Parse();
        }
        #endregion
        

        #region External Methods
        private void Parse()
        {
            // Sets the tree's EvalExpression back-reference to this instance.
            EvaluationTree = new ParsingTree(this.SystemExpression, this.UsedAttributeArguments) { EvalExpression = this };

            // Any exception from CreateTree is caught and discarded, so the constructors do not
            // throw on text that fails to build. The tree object is still assigned.
            try
            {
                EvaluationTree.CreateTree();
            }
            catch (Exception) { }
        }

        #region Public methods
        public override string ToXmlString(bool isFilterMode)
        {
            // Null or empty system text serializes to null rather than to an empty element.
            if (string.IsNullOrEmpty(SystemExpression))
            {
                return null;
            }

            var value = new ServerExpressionValue(SystemExpression, "");
            var result = XmlSerializator<ServerExpressionValue>.Serialize(value);
            return result;
        }
        
        public override void Compile(out EvaluationException ex)
        {
            // Copies the server flag onto the tree before compiling. OperatorNode.Calculate reads
            // Tree.IsServerExpression to decide whether a calculation error is thrown or only
            // recorded.
            EvaluationTree.IsServerExpression = IsServerExpression;
            EvaluationTree.CompileTree(out ex);   
        }

        public override void Calculate(Dictionary<IEvalArgument, IEvalArgumentValue> argumentValues, out Exception exception, out object value)
        {
            EvaluationException ex;

            // The tree is compiled on every call. When compilation fails, value is null and the
            // compile error is returned as the exception.
            if (EvaluationTree.CompileTree(out ex))
            {
                value = EvaluationTree.CalculateTree(argumentValues, out exception);
            }
            else
            {
                value = null;
                exception = ex;
            }
        }

        public override IEnumerable<IEvalArgument> GetInAggregateArguments()
        {
            if (this.EvaluationTree == null)
            {
                // Returns null, not an empty sequence, when there is no tree, so callers must
                // check for null.
                return null;
            }

            // The query is lazy, so the attribute nodes are read when the result is enumerated,
            // not at this call.
            return
                this.EvaluationTree.AttributeNodes.Where(x => x.IsInAggregate)
                    .Select(x => x.Argument);
        }


        public override string Translate(ExpressionSyntax syntax, ISimpleValueProvider valueProvider = null, ExpressionMode mode = ExpressionMode.Default)
        {
            if (string.IsNullOrEmpty(SystemExpression))
            {
                return string.Empty;
            }

            string expression = EvaluationTree.TranslateTree(syntax, mode, valueProvider);

            return expression;
        }
        #endregion
        #endregion

        #region Internal methods
        protected override string ToArgumentKey(string finder)
        {
            // TrimStart and TrimEnd remove every leading and trailing brace, so "{{@1}}" also
            // becomes "@1".
            string tmp = finder.TrimStart('{');
            return tmp.TrimEnd('}');
        }
                #endregion

        #region Static Methods
        /// <summary>
        /// Accepts two XML forms: a serialized plain string, detected by its "&lt;string&gt;"
        /// prefix, or a serialized ServerExpressionValue whose SystemExpression is returned. Null
        /// or empty input gives an empty string, and a null SystemExpression also becomes empty.
        /// </summary>
        private static string GetSystemExpression(string serverValue)
        {
            try
            {
                if (string.IsNullOrEmpty(serverValue))
                {
                    return string.Empty;
                }

                ServerExpressionValue serverExpressionValue;

                if (serverValue.StartsWith("<string>"))
                {
                    // Square brackets become parentheses before the argument markers are wrapped.
                    string ansiValue = XmlSerializator<string>.DeSerialize(serverValue).Replace("[","(").Replace("]",")");

                    //Костыль
                    const string REGEX_ARG_FINDER = @"(@\d+(_\d+)*)";
                    Regex argumentFinder = new Regex(REGEX_ARG_FINDER);
                    // Each @-number marker, with optional _number suffixes, is wrapped in braces.
                    // For example, "[@1] + @2_3" becomes "(@1) + @2_3" and then "({@1}) + {@2_3}".
                    string newValue = argumentFinder.Replace(ansiValue, "{$1}");

                    // The rewritten text becomes the system expression, and the raw server value
                    // is kept as the second argument.
                    serverExpressionValue = new ServerExpressionValue(newValue, serverValue);
                }
                else
                {
                    serverExpressionValue = XmlSerializator<ServerExpressionValue>.DeSerialize(serverValue);
                }

                return serverExpressionValue.SystemExpression ?? string.Empty;
            }

            catch (Exception ex)
            {
                // Any failure, including one from deserialization, is rethrown as an
                // EvaluationException that carries the raw server value.
                throw new EvaluationException(ex, "Ошибка десериализации серверного представления выражения :\"{0}\"", serverValue);
            }
        }
        #endregion

        /// <summary>
        /// Exposes the protected base OnExecuteQuery to other code in this assembly.
        /// </summary>
        internal void ExecuteQuery(QueryExecuteArgs args)
        {
            base.OnExecuteQuery(args);
        }
    }
}
