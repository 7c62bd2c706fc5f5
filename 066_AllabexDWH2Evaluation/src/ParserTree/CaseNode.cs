/*
 * Evaluates and renders a CASE expression. Compile must run first. It sets _condType from the
 * argument, or to bool when there is none (the CASE WHEN form). It takes the result type from the
 * first branch and checks every condition and result against these types. Calculate compares the
 * argument with each branch key in dictionary enumeration order and returns the first matching
 * branch's result, falling back to ElseNode. Translate first tries to calculate a literal and only
 * builds SQL CASE text when calculation fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Allabex.DWH2.Evaluation.Calculation;

namespace Allabex.DWH2.Evaluation.ParserTree
{
    public class CaseNode : ParseNode
    {
        /// <summary>
        /// Maps each WHEN condition node to its THEN result node. Keys are node references, so
        /// matching compares their calculated values instead of using dictionary lookup.
        /// </summary>
        public Dictionary<ParseNode, ParseNode> Branches { get; set; }
        public ParseNode ElseNode { get; set; }
        
        public ParseNode Argument { get; set; }

        /// <summary>
        /// Set by Compile; Calculate casts both the argument and each branch key to it before
        /// comparing.
        /// </summary>
        private Type _condType;

        internal CaseNode(string token, LexemeType lexemeClass, int position) : base(token, lexemeClass, position)
        {
            Branches = new Dictionary<ParseNode, ParseNode>();
        }

        protected override bool Calculate()
        {
            object argValue;
            if (Argument != null)
            {
                if (!Argument.CalculateNode())
                {
                    HasError = true;
                    ErrorMsg = string.Format("Не удалось вычислить \"{0}\"", Argument);
                    return false;
                }
                argValue = Argument.Value; 
            }
            else
            {
                // With no argument each condition is compared against true, so the first condition
                // that calculates to true wins.
                argValue = true; //если Argument - null, то этот случай обрабатывается как формула "CASE WHEN"
            }

            // The cast result is not checked here; if the cast fails, argValue keeps its original
            // value.
            EvalConverter.CastParameter(ref argValue, _condType);

            foreach (var branch in Branches)
            {
                if (!branch.Key.CalculateNode())
                {
                    HasError = true;
                    ErrorMsg = string.Format("Не удалось вычислить \"{0}\"",branch.Key);
                    return false;
                }
                var BranchValue = branch.Key.Value;

                // A key that cannot be cast to _condType is skipped rather than treated as an
                // error. For doubles, 2.0 matches 2.000001 because EqualValues allows a gap below
                // 0.00001.
                if (EvalConverter.CastParameter(ref BranchValue, _condType) && 
                    EqualValues(_condType,  BranchValue, argValue))
                {
                    if (branch.Value.CalculateNode())
                    {
                        Value = branch.Value.Value;
                        return true;
                    }
                    else
                    {
                        HasError = true;
                        ErrorMsg = string.Format("Не удалось вычислить \"{0}\"", branch.Value);
                        return false;
                    }

                }
            }

            if (ElseNode != null)
            {
                if (ElseNode.CalculateNode())
                {
                    Value = ElseNode.Value;
                    return true;
                }
                else
                {
                    HasError = true;
                    ErrorMsg = string.Format("Не удалось вычислить \"{0}\"", ElseNode);
                    return false;
                }
            }

            // With no match and no ELSE, Value is not assigned here, and the result depends on
            // HasError as earlier steps left it.
            return !HasError;
        }

        public override void Compile()
        {
            if (Argument != null)
            {
                Argument.Compile();
                _condType = Argument.ValueType;
            }
            else
            {
                _condType = typeof(bool);
            }

            // The first branch's result fixes ValueType for the whole CASE. Compile therefore
            // needs at least one branch, because indexing an empty list throws.
            var valueType = Branches.Values.ToList()[0];
            valueType.Compile();
            ValueType = valueType.ValueType;


            foreach (var branch in Branches)
            {
                branch.Key.Compile();
                if (!EvalConverter.CompareTypes(branch.Key.ValueType, _condType, false))
                {
                    string message;

                    if (Argument != null)
                    {
                        message = string.Format("Несоответствие типов аргументов оператора CASE: {0}({1}) и {2}({3})",
                            Argument, EvalConverter.UserTypeString(Argument.ValueType), 
                            branch.Key, EvalConverter.UserTypeString(branch.Key.ValueType)); 
                    }
                    else
                    {
                        message = string.Format("Выражение условия \"{0}\" должно возвращать логический результат",
                            branch.Key);
                    }

                    // A type mismatch stops compilation with an exception instead of setting
                    // HasError.
                    throw new Exception(message);
                }

                branch.Value.Compile();

                if (!EvalConverter.CompareTypes(branch.Value.ValueType, ValueType, false))
                    throw new Exception(string.Format("Не все ветви оператора CASE возвращают значение одного типа: {0}({1}). (Ожидалось значение типа \"{2}\")",
                        branch.Value, EvalConverter.UserTypeString(branch.Value.ValueType), EvalConverter.UserTypeString(ValueType)));
            }

            if (ElseNode != null)
            {
                ElseNode.Compile();
                if (!EvalConverter.CompareTypes(ElseNode.ValueType, ValueType, false))
                    throw new Exception(
                        string.Format(
                            "Не все ветви оператора CASE возвращают значение одного типа: {0}({1}). (Ожидалось значение типа \"{2}\")",
                            ElseNode, EvalConverter.UserTypeString(ElseNode.ValueType), EvalConverter.UserTypeString(ValueType)));
            }
        }

       
        public override string Translate()
        {
            // When the whole CASE can be calculated now, for instance from constants only, it
            // collapses to a single literal.
            if (CalculateNode())
            {
                return ToSqlValueString(Value);
            }

            StringBuilder selectStatement = new StringBuilder();
            // With no argument this produces "(CASE " followed directly by WHEN clauses, the
            // searched form.
            selectStatement.AppendFormat("(CASE {0} ", Argument != null ? Argument.Translate() : "").AppendLine();

            foreach (var branch in Branches)
            {
                selectStatement.AppendFormat("WHEN {0} THEN {1} ", branch.Key.Translate(), branch.Value.Translate()).AppendLine();
            }

            if (ElseNode != null)
            {
                selectStatement.AppendFormat("ELSE {0}", ElseNode.Translate()).AppendLine();
            }

            // The surrounding parentheses let the CASE sit inside a larger expression.
            selectStatement.AppendLine("END) ");

            return selectStatement.ToString();
        }
    }
}
