/*
 * Operator node of the expression parse tree. It fixes its precedence and arity from the token at
 * construction, checks operand types in Compile, and computes its value in Calculate by first
 * calculating the child nodes it needs. Compile must run before Calculate: it sets OperandsType
 * from the left child's type and, for the comma, stores in Value the list of operand nodes that
 * the calculation reads. Calculation failures set HasError and ErrorMsg, and they are thrown only
 * when the tree is not a server expression. Translate emits a literal when the node can be
 * calculated and otherwise rebuilds the operator text in parentheses.
 */
#region using

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Allabex.DWH2.Dynamic.Core.Data;
using Allabex.DWH2.Evaluation.Calculation;
using Allabex.DWH2.Evaluation.Models;


#endregion

namespace Allabex.DWH2.Evaluation.ParserTree
{
    public class OperatorNode : ParseNode
    {
        #region private fields

        /// <summary>
        /// Maps each group of operator tokens to the operand types it accepts; for example, "+"
        /// accepts double and string, while "&lt;" accepts double and DateTime. The keys are lists
        /// compared by reference, so Compile scans every entry with Contains instead of looking up
        /// by token.
        /// </summary>
        private readonly Dictionary<List<string>, List<Type>> _possibleOperatorTypes;

        #endregion

        #region Constructors         

        internal OperatorNode(string name, LexemeType lexemeClass, int position) : base(name, lexemeClass, position)
        {
            _possibleOperatorTypes = new Dictionary<List<string>, List<Type>>
            {
                { new List<string> {"NOT", "AND", "OR"}, new List<Type> {typeof (Boolean)}},
                {new List<string>{"*", "/", "%", "-", "(-)" }, new List<Type>{typeof(double) }},
                { new List<string>{ "+" }, new List<Type>{ typeof(double),typeof(string) }},
                { new List<string>{"<>", "=", "IN" }, new List<Type>{ typeof(double), typeof(string), typeof(bool), typeof(DateTime) }},
                { new List<string>{ "<", ">", "<=", ">=" }, new List<Type>{ typeof(double), typeof(DateTime) }},
                { new List<string>{ "LIKE" }, new List<Type>{ typeof(string) }}
            };

            // ResolveNode also rewrites the "(-)" token to "-", so Token must be read after this
            // call.
            ResolveNode();

            // OperandsType stays void until Compile sets it from the left operand.
            OperandsType = typeof (void);
        }

        #endregion

        #region public properties 

        /// <summary>
        /// Element type of the left operand, with a generic wrapper such as Nullable&lt;double&gt;
        /// unwrapped to double. The calculation helpers switch on its Name.
        /// </summary>
        public Type OperandsType { get; set; }

        /// <summary>
        /// Binding strength set by ResolveNode, from 6 for unary minus down to 0 for the comma.
        /// Tokens not listed in ResolveNode keep 0.
        /// </summary>
        public int Priority { get; set; }

        /// <summary>
        /// True for operators with a right operand and false for unary minus and NOT. Compile,
        /// Calculate and Translate use it to decide whether RightChildNode is involved.
        /// </summary>
        public bool BinaryOperator { get; set; }

        #endregion

        #region private methods 

        private void ResolveNode()
        {
            switch (Token)
            {
                case "(-)":
                    Priority = 6;
                    BinaryOperator = false;
                    // "(-)" marks unary minus. After trimming, the token is "-", and Calculate
                    // tells it apart from subtraction by BinaryOperator.
                    Token = Token.Trim('(', ')');
                    break;
                case "*":
                case "/":
                case "%":
                    Priority = 5;
                    BinaryOperator = true;
                    break;
                case "+":
                case "-":
                    Priority = 4;
                    BinaryOperator = true;
                    break;
                case "<>":
                case "<":
                case ">":
                case ">=":
                case "<=":
                case "=":
                case "LIKE":
                case "IN":
                    Priority = 3;
                    BinaryOperator = true;
                    break;
                case "NOT":
                    Priority = 2;
                    BinaryOperator = false;
                    break;
                case "AND":
                case "OR":
                    Priority = 1;
                    BinaryOperator = true;
                    break;
                case ",":
                    Priority = 0;
                    BinaryOperator = true;
                    break;
            }
        }

        /// <summary>
        /// Returns true when this priority is below concurent's, counting a tie as below for a
        /// binary operator but not for a unary one. For example, "-" against "+" (both 4) gives
        /// true, two unary minuses (both 6) give false, and a null rival always gives true.
        /// </summary>
        public bool IsLessPriorityThan(OperatorNode concurent)
        {
            if (concurent == null)
            {
                return true;
            }
            return (BinaryOperator && Priority <= concurent.Priority) ||
                   (!BinaryOperator && Priority < concurent.Priority);
        }

        public override void Compile()
        {
            // A unary operator needs only a left child; a binary one needs both.
            if (LeftChildNode == null || (BinaryOperator && (RightChildNode == null)))
            {
                throw new Exception(string.Format("Нельзя выполнить операцию \"{0}\": Недостаточно операндов.", Token));
            }

            // The children are compiled first so that their ValueType is known for the checks
            // below.
            LeftChildNode.CompileNode();

            if (BinaryOperator)
            {
                RightChildNode.CompileNode();
            }

            // Single() expects exactly one generic argument; for example, Nullable<DateTime> gives
            // DateTime.
            OperandsType = LeftChildNode.ValueType.IsGenericType
                ? LeftChildNode.ValueType.GetGenericArguments().Single()
                : LeftChildNode.ValueType;

            switch (Token)
            {
                case "*":
                case "/":
                case "%":
                case "+":
                case "-":
                    // Arithmetic results keep the left operand's type, so unary minus over a
                    // double stays double.
                    ValueType = LeftChildNode.ValueType;
                    break;
                case "NOT":
                case "<>":
                case "<":
                case ">":
                case ">=":
                case "<=":
                case "=":
                case "LIKE":
                case "AND":
                case "OR":
                    ValueType = typeof(bool);
                    break;
                // The comma builds its operand-node list at compile time and skips the type
                // checks. Its ValueType is the list type.
                case ",":
                    Value = Comma();
                    ValueType = Value.GetType();
                    return;
                // IN returns before the checks below; at calculation time each value is cast
                // separately with CastParameter.
                case "IN":
                    ValueType = typeof (bool);
                    return;
            }

            // Fails when the token belongs to a group that does not list OperandsType, for example
            // "*" with a string left operand or "LIKE" with a double.
            if (
                _possibleOperatorTypes.Any(
                    pair => pair.Key.Contains(Token) && !pair.Value.Contains(OperandsType)))
            {
                if (!BinaryOperator)
                {
                    throw new Exception(string.Format("Нельзя выполнить операцию \"{0}\" над операндом \"{1}\"",
                                                      Token, EvalConverter.UserTypeString(LeftChildNode.ValueType)) + "<br/>");
                }

                throw new Exception(string.Format("Нельзя выполнить операцию \"{0}\" над операндами " +
                                                  " \"{1}\" ({2}) и \"{3}\"({4})", 
                                                  Token,
                                                  LeftChildNode,
                                                  EvalConverter.UserTypeString(LeftChildNode.ValueType),
                                                  RightChildNode,
                                                  EvalConverter.UserTypeString(RightChildNode.ValueType)) + "<br/>");
            }

            // Binary operands must also pass EvalConverter.CompareTypes against each other.
            if (BinaryOperator && 
                 !EvalConverter.CompareTypes(RightChildNode.ValueType, LeftChildNode.ValueType, false))
            {
                    throw new Exception(string.Format("Нельзя выполнить операцию \"{0}\" над операндами " +
                                                      " \"{1}\" ({2}) и \"{3}\"({4})",
                                                      Token,
                                                      LeftChildNode,
                                                      EvalConverter.UserTypeString(LeftChildNode.ValueType),
                                                      RightChildNode,
                                                      EvalConverter.UserTypeString(RightChildNode.ValueType)) + "<br/>");
            }

            // For a unary operator, the operand is checked against the result type, which is bool
            // for NOT and the operand's own type for unary minus.
            if (!BinaryOperator && !EvalConverter.CompareTypes(LeftChildNode.ValueType, ValueType, false))
            {
                    throw new Exception(string.Format("Нельзя выполнить операцию \"{0}\" над операндом \"{1}\"",
                                                      Token, EvalConverter.UserTypeString(LeftChildNode.ValueType)) + "<br/>");
            }
        }

        /// <summary>
        /// Dispatches on Token to the operator helpers. Each helper calculates its own children, so
        /// a failure anywhere below marks this node.
        /// </summary>
        protected override bool Calculate()
        {
            // A node already marked as failed is not recalculated.
            if (HasError)
            {
                return false;
            }

            ErrorMsg = string.Empty;

            Exception operatorExecutionException = null;

            try  
            {
                switch (Token)
                {
                    case "NOT":
                        Value = Not();
                        break;
                    case "*":
                        Value = Mult();
                        break;
                    case "/":
                        Value = Div();
                        break;
                    case "%":
                        Value = Mod();
                        break;
                    case "+":
                        Value = Add();
                        break;
                    case "-":
                        // The same "-" token covers both subtraction and unary minus.
                        Value = BinaryOperator ? Sub() : Negative();
                        break;
                    case "<>":
                        // "<>" is the negation of Equal, so it inherits Equal's 0.00001 tolerance
                        // for doubles.
                        Value = !Equal();
                        break;
                    case "<":
                        Value = Less();
                        break;
                    case ">":
                        Value = Larger();
                        break;
                    case ">=":
                        // Larger and Equal each call CalcOperands, so when Larger is false the
                        // children are calculated a second time.
                        Value = Larger() || Equal();
                        break;
                    case "<=":
                        Value = Less() || Equal();
                        break;
                    case "=":
                        Value = Equal();
                        break;
                    case "LIKE":
                        Value = Like();
                        break;
                    case "AND":
                        Value = And();
                        break;
                    case "OR":
                        Value = Or();
                        break;
                    case "IN":
                        Value = IN_operator();
                        break;
                    case ",": //COMMA
                        Value = COMMA_Calculate();
                        break;
                }
            }
            catch (Exception e)
            {
                // Exceptions from the helpers, such as a failed conversion, are captured here and
                // reported through ErrorMsg.
                HasError = true;
                operatorExecutionException = e;
            }

            if (HasError)
            {
                    // The message names both operands for a binary operator and only the left one
                    // otherwise. It then appends the captured exception text, if any.
                    ErrorMsg = (BinaryOperator
                                     ? string.Format("Не удалось выполнить операцию \"{0}\" над операндами \"{1}\"({2}) и \"{3}\"({4}): ",
                                                     Token, LeftChildNode, EvalConverter.UserTypeString(LeftChildNode.ValueType),
                                                     RightChildNode, EvalConverter.UserTypeString(RightChildNode.ValueType))
                                     : string.Format("Не удалось выполнить операцию \"{0}\" над операндом \"{1}\": ", Token, LeftChildNode)) + "\n" + (operatorExecutionException != null ? operatorExecutionException.Message : string.Empty);

                    // For server expressions, the error stays in HasError and ErrorMsg and the
                    // method returns false; otherwise it is thrown.
                    if (!Tree.IsServerExpression)
                    {
                        throw new Exception(ErrorMsg);
                    }
            }
            
            return !HasError;
        }

        public override string Translate()
        {
            // If the node can be calculated, its value is emitted as a SQL literal, so a constant
            // subexpression collapses to one value.
            if (CalculateNode())
            {
                return ToSqlValueString(Value);
            }
            // Otherwise the children are translated and joined inside parentheses, for example "(a
            // + b)", "(NOT a)" or, for unary minus, "(- a)".
            return "(" + (BinaryOperator ? LeftChildNode.Translate() + " " + Token + " " + RightChildNode.Translate() : Token + " " + LeftChildNode.Translate()) + ")";
        }


        #region Operators Implementation 

        /// <summary>
        /// Calculates the left child, then the right one if present. On failure, the children's
        /// messages are concatenated into this node's ErrorMsg.
        /// </summary>
        private bool CalcOperands()
        {
            if (LeftChildNode.CalculateNode())
            {
                if (RightChildNode == null || RightChildNode.CalculateNode())
                {
                    return true;
                }
            }
            HasError = true;
            ErrorMsg = LeftChildNode.ErrorMsg + (RightChildNode != null ? RightChildNode.ErrorMsg : string.Empty);
            return false;
        }

        private object Not()
        {
            // The conditional operator binds weakest, so both CalcOperands and the bool check must
            // hold. A non-bool value yields null.
            return CalcOperands() && ((LeftChildNode.Value as bool?) != null) ? !((bool)LeftChildNode.Value) : (object)null;
        }

        private object Negative()
        {
            // CastValue<double> must succeed on the operand before it is negated.
            if (CalcOperands() && CastValue<double>(LeftChildNode))
            {
                return -Convert.ToDouble(LeftChildNode.Value);
            }

            HasError = true;
            return null;
        }

        private object Add()
        {
            if (CalcOperands())
            {
                // Type names are compared in upper case. Double and String are handled, and any
                // other type falls through to the error.
                switch (OperandsType.Name.ToUpper(CultureInfo.CurrentCulture))
                {
                    case "DOUBLE":
                        if (CastValues<double>(LeftChildNode, RightChildNode))
                        {
                            return Convert.ToDouble(LeftChildNode.Value) + Convert.ToDouble(RightChildNode.Value);
                        }
                        break;
                    case "STRING":
                        if (CastValues<string>(LeftChildNode, RightChildNode))
                        {
                            // A null string operand is treated as empty, so "ab" + null gives
                            // "ab".
                            return (LeftChildNode.Value != null ? LeftChildNode.Value.ToString() : String.Empty) + (RightChildNode.Value != null ? RightChildNode.Value.ToString() : String.Empty);
                        }
                        break;
                }
            }
            HasError = true;
            return null;
        }

        private object Sub()
        {
            if (CalcOperands() && CastValues<double>(LeftChildNode, RightChildNode))
            {
                return Convert.ToDouble(LeftChildNode.Value) - Convert.ToDouble(RightChildNode.Value);
            }
            HasError = true;
            return null;
        }

        private object Mult()
        {
            if (CalcOperands() && CastValues<double>(LeftChildNode, RightChildNode))
            {
                return Convert.ToDouble(LeftChildNode.Value) * Convert.ToDouble(RightChildNode.Value);
            }
            HasError = true;
            return null;
        }

        private object Div()
        {
            if (CalcOperands() && CastValues<double>(LeftChildNode, RightChildNode))
            {
                // Division uses double arithmetic, so a zero divisor yields infinity or NaN rather
                // than an exception; for example, 1/0 gives positive infinity.
                return Convert.ToDouble(LeftChildNode.Value) / Convert.ToDouble(RightChildNode.Value);
            }
            HasError = true;
            return null;
        }

        private object Mod()
        {
            if (CalcOperands() && CastValues<double>(LeftChildNode, RightChildNode))
            {
                // The double remainder takes the dividend's sign, so -7 % 3 gives -1, and x % 0
                // gives NaN.
                return Convert.ToDouble(LeftChildNode.Value) % Convert.ToDouble(RightChildNode.Value);
            }
            HasError = true;
            return null;
        }

        /// <summary>
        /// Only double and DateTime operands are ordered here and in Larger. Strings and booleans
        /// fall through to the error.
        /// </summary>
        private bool Less()
        {
            if (CalcOperands())
            {
                switch (OperandsType.Name.ToUpper(CultureInfo.CurrentCulture))
                {
                    case "DOUBLE":
                        if (CastValues<double>(LeftChildNode, RightChildNode))
                        {
                            return Convert.ToDouble(LeftChildNode.Value) < Convert.ToDouble(RightChildNode.Value);
                        }
                        break;
                    case "DATETIME":
                        if (CastValues<DateTime>(LeftChildNode, RightChildNode))
                        {
                            return Convert.ToDateTime(LeftChildNode.Value) < Convert.ToDateTime(RightChildNode.Value);
                        }
                        break;
                }
            }
            HasError = true;
            return false;
        }

        private bool Larger()
        {
            if (CalcOperands())
            {
                switch (OperandsType.Name.ToUpper(CultureInfo.CurrentCulture))
                {
                    case "DOUBLE":
                        if (CastValues<double>(LeftChildNode, RightChildNode))
                        {
                            return Convert.ToDouble(LeftChildNode.Value) > Convert.ToDouble(RightChildNode.Value);
                        }
                        break;
                    case "DATETIME":
                        if (CastValues<DateTime>(LeftChildNode, RightChildNode))
                        {
                            return Convert.ToDateTime(LeftChildNode.Value) > Convert.ToDateTime(RightChildNode.Value);
                        }
                        break;
                }
            }
            HasError = true;
            return false;
        }

        private bool Equal()
        {
            if (CalcOperands())
            {
                switch (OperandsType.Name.ToUpper(CultureInfo.CurrentCulture))
                {
                    case "DOUBLE":
                        if (CastValues<double>(LeftChildNode, RightChildNode))
                        {
                            // Doubles count as equal when they differ by less than 0.00001; for
                            // example, 1.000004 and 1.000001 are equal.
                            return Math.Abs(Convert.ToDouble(LeftChildNode.Value) - Convert.ToDouble(RightChildNode.Value)) < 0.00001;
                        }
                        break;
                    case "DATETIME":
                        if (CastValues<DateTime>(LeftChildNode, RightChildNode))
                        {
                            return Convert.ToDateTime(LeftChildNode.Value) == Convert.ToDateTime(RightChildNode.Value);
                        }
                        break;
                    case "STRING":
                        if (CastValues<string>(LeftChildNode, RightChildNode))
                        {
                            // Strings compare by ordinal value through ==, so a difference in case
                            // makes them unequal.
                            return LeftChildNode.Value.ToString() == RightChildNode.Value.ToString();
                        }
                        break;
                    case "BOOLEAN":
                        if (CastValues<bool>(LeftChildNode, RightChildNode))
                        {
                            return Convert.ToBoolean(LeftChildNode.Value) == Convert.ToBoolean(RightChildNode.Value);
                        }
                        break;
                }
            }
            HasError = true;
            return false;
        }

        /// <summary>
        /// Translates the LIKE pattern into a regular expression. A leading % becomes \w*,
        /// otherwise the pattern is anchored with ^; a trailing % becomes \w*, otherwise $ is
        /// appended; and each _ becomes ".". For example, "%ab_" becomes "\w*ab_$" and then
        /// "\w*ab.$", which matches "xxabc".
        /// </summary>
        private bool Like()
        {
            if (CalcOperands() && CastValues<string>(LeftChildNode, RightChildNode))
            {
                var searchString = RightChildNode.Value.ToString();

                searchString = searchString.StartsWith("%") ? "\\w*" + searchString.TrimStart('%') : "^" + searchString;
                searchString = searchString.EndsWith("%") ? searchString.TrimEnd('%') + "\\w*" : searchString + "$";

                searchString = searchString.Replace("_", ".");

                // Regex.IsMatch is case-sensitive here, so "AB" does not match the pattern "ab".
                return Regex.IsMatch(LeftChildNode.Value.ToString(), searchString);   
            }

            HasError = true;
            return false;
        }

        //Логическое И, не вычисляет RightChildNode, если LeftChildNode = false
        private bool And()
        {
            if (LeftChildNode.CalculateNode() && CastValue<bool>(LeftChildNode))
            {
                if (!Convert.ToBoolean(LeftChildNode.Value))
                {
                    return false;
                }
                if (RightChildNode.CalculateNode() && CastValue<bool>(RightChildNode))
                {
                    return Convert.ToBoolean(RightChildNode.Value);
                }
            }

            // On failure, both children's messages are appended, including the right child's even
            // when it was not reached.
            ErrorMsg += LeftChildNode.ErrorMsg + RightChildNode.ErrorMsg;
            HasError = true;
            return false;
        }

        //Логическое ИЛИ, не вычисляет RightChildNode, если LeftChildNode = true
        private bool Or()
        {
            if (LeftChildNode.CalculateNode() && CastValue<bool>(LeftChildNode))
            {
                if (Convert.ToBoolean(LeftChildNode.Value))
                {
                    return true;
                }
                if (RightChildNode.CalculateNode() && CastValue<bool>(RightChildNode))
                {
                    return Convert.ToBoolean(RightChildNode.Value);
                }
            }

            // Failure is handled the same way as in And, appending both children's messages.
            ErrorMsg += LeftChildNode.ErrorMsg + RightChildNode.ErrorMsg;
            HasError = true;
            return false;
        }

        private object IN_operator()
        {
            // When operand calculation fails, CalcOperands has already set HasError and ErrorMsg.
            if (!CalcOperands())
            {
                return null;
            }

            // The right operand is expected to be the List<object> that a calculated comma node
            // produces.
            var rightResult = RightChildNode.Value as List<object>;
            var leftValue = LeftChildNode.Value;

            //Операнды приводим к типу первого операнда
            if (rightResult != null && EvalConverter.CastParameter(ref leftValue, OperandsType))
            {
                foreach (object right in rightResult)
                {
                    object value = right;
                    // Each list item is cast to OperandsType and compared with Equals. Items that
                    // cannot be cast are skipped rather than failing the test.
                    if (EvalConverter.CastParameter(ref value, OperandsType) && leftValue.Equals(value))
                    {
                        return true;
                    }
                }
                return false;
            }
            // An uncastable left value, or a right operand that is not a list, marks the node as
            // failed and yields null.
            HasError = true;
            return null;
        }

        //"получить список из общего списка символа COMMA" 
        private object COMMA_Calculate()
        {
            // Reads the node list that Compile stored in Value. If Value does not hold one, the
            // result is an empty list.
            var parseNodes = Value as List<ParseNode>;
            var result = new List<object>();
            if (parseNodes != null)
            {
                foreach (ParseNode childNode in parseNodes)
                {
                    if (childNode.CalculateNode())
                    {
                        result.Add(childNode.Value);
                    }
                    else
                    {
                        // The first failing element stops the loop; its message replaces ErrorMsg,
                        // and Value is returned unchanged.
                        HasError = true;
                        ErrorMsg = childNode.ErrorMsg;
                        return Value;
                    }
                }
            }
            return result;
        }

        #endregion
        
        /// <summary>
        /// Builds the flat operand list. When the left child is itself a comma whose Value holds a
        /// list, the right child is appended to that same list, so "a, b, c" grouped as (a, b), c
        /// yields [a, b, c]. Otherwise, a new two-element list is started.
        /// </summary>
        private List<ParseNode> Comma()
        {
            List<ParseNode> listNodes;
            if (LeftChildNode.Value is List<ParseNode>)
            {
                listNodes = (List<ParseNode>) LeftChildNode.Value;
                listNodes.Add(RightChildNode);
            }
            else
            {
                listNodes = new List<ParseNode> {LeftChildNode, RightChildNode};
            }
            return listNodes;
        }

        #endregion

        /// <summary>
        /// Used in the error messages above. Operands longer than 20 characters are cut to 17 plus
        /// "...". A unary operator renders as "(" + Token + operand + ")", such as "(-x)", and a
        /// binary one joins operands and token with no spaces, such as "a+b".
        /// </summary>
        public override string ToString()
        {
            var leftOper = LeftChildNode.ToString();
            leftOper = leftOper.Length > 20 ? leftOper.Substring(0, 17) + "..." : leftOper;

            string rigtOper = RightChildNode != null ? RightChildNode.ToString() : string.Empty;
            rigtOper = rigtOper.Length > 20 ? rigtOper.Substring(0, 17) + "..." : rigtOper;

            if (!BinaryOperator)
            {
                return "(" + Token + leftOper + ")";
            }

            return leftOper + Token + rigtOper;
        }
    }
}
