/*
 * Represents a leaf that stands for an evaluation argument. Calculate never reads Argument: it
 * only reshapes whatever Value already holds, taking the current list element inside an aggregate
 * and turning the value to text when UsedAsString is set. Translate renders SQL depending on
 * Tree.Mode: in Calculation mode the Value text is wrapped in ISNULL with the argument type's
 * default, otherwise the value becomes a literal, or, once Translated is set, its raw text.
 * Compile prepares ListValueType for GetNextElement.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Allabex.DWH2.Dynamic.Core.Evaluation.Args;
using System.Data;
using Allabex.DWH2.Dynamic.Core.Evaluation;
using Allabex.DWH2.Evaluation.Calculation;

namespace Allabex.DWH2.Evaluation.ParserTree
{
    public class AttributeNode : ParseNode, IArgumentNode
    {
        public IEvalArgument Argument { get; set; }

        public bool Translated { get; set; }

        public bool UsedAsString = false;

        internal AttributeNode(string name, LexemeType lexemeClass, int position) : base(name, lexemeClass, position)
        {
            // The type stays void until other code assigns one.
            ValueType = typeof(void);
            Translated = false;
        }

        protected override bool Calculate()
        {
            // Once Translated is set, Value is emitted as SQL text by ToTranslatedString, so
            // calculating with it is refused.
            if (Translated) return false;
            // This overwrites Value with a single element, so GetNextElement keeps the list in
            // _listedValue from the first pass for the later ones.
            if (IsInAggregate) Value = this.GetNextElement();
            if (UsedAsString && Value != null) Value = Value.ToString();

            //Если в дереве серверное выражение а получить значение не удалось
            //то отменяем вычисление
            if (Value == null && Tree.IsServerExpression) return false;

            return true;
        }

        public override void Compile()
        {
            //Если у лексемы в дереве-родителе находится хай лод
            //то присваиваем этой лексеме не лист а его тип
            if (IsInAggregate && ValueType.IsGenericType && ValueType.GetGenericTypeDefinition() == typeof(List<>))
            {
               // The list is unwrapped to its element type: List<double> gives ValueType double
               // and ListValueType List<double>.
               ValueType = ValueType.GetGenericArguments()[0];
               ListValueType = typeof(List<>).MakeGenericType(ValueType);
            }
            // an argument typed by its element still reads a list value element by element
            else if (IsInAggregate)
                ListValueType = typeof(List<>).MakeGenericType(ValueType);
        }

        public override string Translate()
        {
            if (Tree.Mode == ExpressionMode.Calculation)
            {
                // Value's text is inserted unquoted, and a NULL falls back to the default for the
                // argument's DbType.
                var val = string.Format(" ISNULL({0}, {1}) ", Value, EvalConverter.GetDefaultSqlValue(Argument.Type.DbType));
                return UsedAsString ? " CAST(" + val + " AS NVARCHAR(MAX)) " : val;
            }
            else
            {
                if (UsedAsString)
                {
                    // Null and DBNull become the quoted text 'NULL', not the SQL NULL keyword, and
                    // inner quotes are doubled, so it's becomes 'it''s'.
                    return Value == null || Value == DBNull.Value ? "\'NULL\'" : string.Concat("\'", Value.ToString().Replace("\'", "\'\'"), "\'");
                }
                return Translated ? ToTranslatedString() : ToSqlValueString(Value);
            }
        }

        public bool NeedValue()
        {
            return !Translated;
        }

        public override string ToString()
        {
            if (Argument != null)
            {
                // A caption longer than 20 characters is cut to 17 and followed by "...", so at
                // most 20 characters sit inside the braces.
                return "{" + (Argument.Caption.Length > 20 ? Argument.Caption.Substring(0, 17) + "..." : Argument.Caption) + "}";
            }
            return base.ToString();
        }

        private string ToTranslatedString()
        {
            if (ValueType == typeof (bool))
            {
                // A boolean translated value is turned into the comparison "X = 1 " so that it
                // reads as a condition.
                return Value + " = 1 ";
            }

            return Value.ToString();
        }
    }
}
