/*
 * Represents a literal from the expression text. The constructor strips the quotes from string
 * tokens and types the result as DateTime when EvalConverter.IsDate accepts it, otherwise as
 * string. Compile parses Token according to ValueType, Calculate has nothing left to do, and
 * Translate emits the parsed value as a SQL literal.
 */
using System;
using System.Globalization;
using Allabex.DWH2.Evaluation.Calculation;

namespace Allabex.DWH2.Evaluation.ParserTree
{
    public class ConstantNode : ParseNode
    {
        internal ConstantNode(string name, LexemeType lexemeClass, int position) : base(name, lexemeClass, position)
        {
            if (LexemeClass == LexemeType.STRING)
            {
                // Drops the first and last characters, the delimiters, so 'abc' becomes abc; the
                // token needs at least two characters.
                Token = Token.Substring(1, Token.Length - 2);
                ValueType = EvalConverter.IsDate(Token) ? typeof(DateTime) : typeof(string);
            }
        }

        protected override bool Calculate()
        {
            return true;
        }

        public override void Compile()
        {
            // en-GB fixes '.' as the decimal separator and a day-before-month order for dates,
            // whatever the machine culture is.
            var cultureInfo = new CultureInfo("en-GB");

            if (ValueType == typeof(double))
            {
                double parsedVal;
                
                // Only a decimal point is allowed, with no sign or thousands separator, so "-1"
                // fails to parse and Value stays unset.
                if (Double.TryParse(Token, NumberStyles.AllowDecimalPoint, cultureInfo, out parsedVal))
                {
                    Value = parsedVal;
                }
            }
            else if (ValueType == typeof(DateTime))
            {
                DateTime parsedVal;

                if (DateTime.TryParse(Token, cultureInfo, DateTimeStyles.None, out parsedVal))
                {
                    Value = parsedVal;
                }
            }
            else if (ValueType == typeof(bool))
            {
                bool parsedVal;

                if (Boolean.TryParse(Token, out parsedVal))
                {
                    Value = parsedVal;
                }
            }
            else
            {
                // Any other type, string included, keeps the token text as the value.
                Value = Token;
            }
        }

        public override string Translate()
        {
            CalculateNode();
            return ToSqlValueString(Value);
        }

    }
}
