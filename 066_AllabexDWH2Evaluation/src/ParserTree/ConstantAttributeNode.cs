/*
 * Represents a system argument whose value is supplied by Tree.ConstantProvider at calculation
 * time. Its type is fixed in the constructor from the argument's DisplayType, so Compile has
 * nothing to do, and Translate calculates the value and emits it as a SQL literal.
 */
using System;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;

namespace Allabex.DWH2.Evaluation.ParserTree
{
    class ConstantAttributeNode : ParseNode
    {
        public IEvalArgument Argument;

        public ConstantAttributeNode(string token, LexemeType lexemeClass, int position, IEvalArgument argument) : base(token, lexemeClass, position)
        {
            Argument = argument;
            ValueType = Argument.Type.DisplayType;
        }

        protected override bool Calculate()
        {
            object val;
            // Calculation always reports success. When the provider finds nothing, Value keeps its
            // previous content, null at first, which Translate emits as NULL.
            if (Tree.ConstantProvider.OnFindSystemArgumentValue(Argument, out val))
            {
                Value = val;
            }
            return true;
        }

        public override void Compile()
        {
            
        }

        public override string Translate()
        {
            CalculateNode();
            return ToSqlValueString(Value);
        }
    }
}
