/*
 * Serves as the base of every parse tree node, holding the token, the value and its resolved type,
 * the parent and two children, and the aggregate loop state. Callers use CompileNode and
 * CalculateNode rather than the abstract Compile and Calculate. For a node marked by
 * SetAggregateCalculation, CompileNode widens ValueType to List<T> and CalculateNode repeats
 * Calculate once per element, collecting the results. Descendants read their elements through
 * GetNextElement, which uses the aggregate node's AggregationIndex and clears its
 * AggregationEnabled flag at the last element to end the loop. ToSqlValueString and the cast
 * helpers serve subclasses for literals and operand conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Allabex.DWH2.Dynamic.Core.Evaluation;
using Allabex.DWH2.Evaluation.Calculation;

namespace Allabex.DWH2.Evaluation.ParserTree
{
    public abstract class ParseNode : ITreeNode
    {
        protected bool HasError = false;

        public string ErrorMsg = "";
        public bool UseAsNode = false;

        /// <summary>
        /// Reads true only when an aggregate parent is linked and the flag is on. Setting it
        /// spreads the flag through both children and any CASE parts.
        /// </summary>
        public virtual bool IsInAggregate
        {
            get { return AggregateParentNode != null && _aggregateCalculation; }
            set
            {
                _aggregateCalculation = value;
                if (LeftChildNode != null) LeftChildNode.IsInAggregate = value;
                if (RightChildNode != null) RightChildNode.IsInAggregate = value;
                foreach (var part in CaseParts()) part.IsInAggregate = value;
            }
        }

        private object _value;

        public object Value
        {
            get
            {
                return this._value;
            }
            set
            {
                // Assigning a value clears the parent's error flag.
                if (Parent != null)
                {
                    Parent.HasError = false;
                }
                _value = value;
            }
        }

        private Type _valueType;
        public Type ValueType
        {
            get { return _valueType; }
            set
            {
                // Each assigned type passes through EvalConverter.ResolveType, so the stored type
                // may differ from the one given.
                _valueType = EvalConverter.ResolveType(value);
            }
        }

        public string Token { get; set; }
        public int Position { get; set; }
        public ParsingTree Tree { get; set; }
        public ParseNode Parent { get; set; }

        internal LexemeType LexemeClass { get; set; }

        private ParseNode _leftChildNode;
        public ParseNode LeftChildNode
        {
            get { return _leftChildNode; }
            // Attaching a child also makes this node its Parent, so the value must not be null.
            set { value.Parent = this; _leftChildNode = value; }
        }

        private ParseNode _rightChildNode;
        public ParseNode RightChildNode
        {
            get { return _rightChildNode; }
            set { value.Parent = this; _rightChildNode = value; }
        }

        private bool _isParentAggregateNode;
        private bool _aggregateCalculation;

        /// <summary>
        /// Points to the node whose AggregationIndex and AggregationEnabled drive GetNextElement;
        /// it is set on the aggregate node itself and on all its descendants.
        /// </summary>
        protected ParseNode AggregateParentNode;

        /// <summary>
        /// Holds the list captured on the first pass, which survives after Value is replaced by a
        /// single element.
        /// </summary>
        protected IList _listedValue;

        /// <summary>
        /// Holds an aggregate node's loop state: whether another pass is needed and which element
        /// index is being calculated.
        /// </summary>
        protected internal bool AggregationEnabled;
        protected internal int AggregationIndex;

        /// <summary>
        /// Describes the elements of _listedValue as List&lt;T&gt;; when it is null, GetNextElement
        /// falls back to ValueType.
        /// </summary>
        protected Type ListValueType { get; set; }

        internal ParseNode(string token, LexemeType lexemeClass, int position)
        {
            this.Token = token; this.LexemeClass = lexemeClass; this.Position = position;
            HasError = false;
        }

        private void SetAggregationParentnode(ParseNode node)
        {
            AggregateParentNode = node;

            if (LeftChildNode != null) LeftChildNode.SetAggregationParentnode(node);
            if (RightChildNode != null) RightChildNode.SetAggregationParentnode(node);
            foreach (var part in CaseParts()) part.SetAggregationParentnode(node);
        }

        // a CASE keeps its argument, conditions, results and ELSE apart from the two children
        private IEnumerable<ParseNode> CaseParts()
        {
            var caseNode = this as CaseNode;
            // Lists the CASE parts as argument and ELSE when present, then conditions, then
            // results; other node kinds yield nothing.
            return caseNode == null ? Enumerable.Empty<ParseNode>() : new[] { caseNode.Argument, caseNode.ElseNode }
                .Concat(caseNode.Branches.Keys).Concat(caseNode.Branches.Values).Where(x => x != null);
        }

        protected internal virtual void SetAggregateCalculation()
        {
            // Both this flag and the parent link set next are needed for IsInAggregate to read
            // true anywhere below.
            IsInAggregate = true;
            SetAggregationParentnode(this);

            _isParentAggregateNode = true;
            Tree.ContainsAggregates = true;
        }

        protected object GetNextElement()
        {
            //Если это хайлод
            if (Value is IList) _listedValue = (IList) Value;

            //По умолчанию в качестве типа списка выступает тип одиночного значения
            //Это возможно потому, что узел парента не может возвращать перечислимый тип
            //Если ссылка на значение не является перечислением, то значением обрабатывает только 0-й индекс
            if (ListValueType == null) ListValueType = ValueType;

            object retValue = null;

            //Если в родительском узле был найден лист, то обрабатываем лист
            if (_listedValue != null && ListValueType != null &&
                ListValueType.IsGenericType && ListValueType.GetGenericTypeDefinition() == typeof (List<>))
            {
                //Если найденный лист содержит элемент по текущему индексу то обрабатываем его
                if (_listedValue.Count > AggregateParentNode.AggregationIndex)
                {
                    retValue = _listedValue[AggregateParentNode.AggregationIndex];

                    AggregateParentNode.AggregationEnabled = true;
                }
                else if (AggregateParentNode.AggregationEnabled)
                {
                    // An index past this list's end throws only while the loop is still marked to
                    // continue; otherwise the element stays null.
                    throw new EvaluationException("Выход за границы списка элементов {0} в агрегирующей функции {1}",
                        ToString(), AggregateParentNode.ToString());
                }

                //Если достигнут конец списка, то сбрасываем энейбл цикла для выброски из
                //AggregateCalculate()
                if (AggregateParentNode.AggregationIndex >= _listedValue.Count - 1)
                    AggregateParentNode.AggregationEnabled = false;

                EvalConverter.CastParameter(ref retValue, ListValueType.GetGenericArguments()[0]);
                return retValue;
            }

            //Если в родительском узле не был найден List или не было хайлодного варианта одиночного значения
            //то обрабатываем одиночный элемент
            retValue = Value;

            // A single value is cast to the element type when ValueType is a list, and otherwise
            // to ValueType itself.
            if (ValueType.IsGenericType && ValueType.GetGenericTypeDefinition() == typeof(List<>))
            {
                EvalConverter.CastParameter(ref retValue, ValueType.GetGenericArguments()[0]);
            }
            else
            {
                EvalConverter.CastParameter(ref retValue, ValueType);
            }

            return retValue;
        }

        /// <summary>
        /// Runs Calculate at least once and repeats while a descendant's GetNextElement leaves
        /// AggregationEnabled true, so with no list beneath it, one result is collected.
        /// </summary>
        private bool AggregateCalculate()
        {
            //Так как тип самого узла уже конвертирован в лист то возвращаем тип один в один
            Type listType;

            if (ValueType.IsGenericType && ValueType.GetGenericTypeDefinition()==typeof(List<>))
                listType = ValueType;
            else
                listType = typeof(List<>).MakeGenericType(ValueType);
            
            IList list = (IList)Activator.CreateInstance(listType);

            AggregationIndex = 0;

            do
            {
                // A failed pass abandons the whole aggregate and leaves AggregationIndex at that
                // pass.
                if (!Calculate()) return false;

                // a whole-number result (Len, Day) goes into the list as its element type
                var item = Value;
                EvalConverter.CastParameter(ref item, listType.GetGenericArguments()[0]);
                list.Add(item);

                AggregationIndex++;

            } while (AggregationEnabled);

            Value = list;


            // The reset lets a later calculation start again from the first element.
            AggregationIndex = 0;
            return true;
        }

        protected abstract bool Calculate();

        public abstract void Compile();
        
        public bool CalculateNode()
        {
            if (_isParentAggregateNode)
                return AggregateCalculate();

            return Calculate();
        }

        public void CompileNode()
        {
            Compile();
            if (_isParentAggregateNode)
            {
                // After the subclass sets the element type, an aggregate node's type becomes its
                // list, so double turns into List<double>; a type that is already a list is kept.
                if (!ValueType.IsGenericType || ValueType.GetGenericTypeDefinition() != typeof (List<>))
                {
                    ValueType = typeof(List<>).MakeGenericType(ValueType);
                }
            }
        }

        public abstract string Translate();

        public string ToSqlValueString(object value)
        {
            if (value == null || value == DBNull.Value)
                return "NULL";

            // Literal format is chosen by the upper-cased name of the runtime type.
            switch (value.GetType().Name.ToUpper(CultureInfo.CurrentCulture))
            {

                case "DATETIME":
                    // Dates are written as unquoted yyyyMMdd digits, and the time of day is
                    // dropped.
                    return ((DateTime) value).ToString("yyyyMMdd");
                case "BOOLEAN":
                    if (Tree.Mode == ExpressionMode.Calculation)
                    {
                        // Calculation mode yields 1 or 0 values, while other modes yield the
                        // predicates (1=1) or (1=2), which work as conditions.
                        return (bool)value ? " 1 " : " 0 ";
                    }
                    else
                    {
                        return (bool)value ? " (1=1) " : " (1=2) ";
                    }

                case "STRING":
                    return string.Concat("\'", value.ToString().Replace("\'", "\'\'"), "\'");
                case "DOUBLE":
                    // Any decimal comma from the current culture becomes a dot, so 1,5 is written
                    // as 1.5.
                    return ((double) value).ToString(CultureInfo.CurrentCulture).Replace(",", ".");

                case "DECIMAL":
                    return ((decimal) value).ToString(CultureInfo.CurrentCulture).Replace(",", ".");
            }

            // A List<object> becomes a parenthesised list of literals, such as " (1,'a') ".
            if (value is List<object>)
            {
                var values = (List<object>)value;
                string ret = " (";
                ret += string.Join(",", values.Select(ToSqlValueString));
                ret += ") ";
                return ret;
            }

            return value.ToString();

        }
        
        /// <summary>
        /// Returns true when both values are T afterwards; converted values are written back only
        /// when both casts succeed.
        /// </summary>
        protected static bool CastValues<T>(ParseNode op1, ParseNode op2)
        {
            if (op1.Value is T && op2.Value is T) return true;

            object val1 = op1.Value;
            object val2 = op2.Value;

            if (EvalConverter.CastParameter(ref val1, typeof (T) ) &&
                EvalConverter.CastParameter(ref val2, typeof (T)))
            {
                op1.Value = val1;
                op2.Value = val2;
            }

            return op1.Value is T && op2.Value is T;
        }

        protected static bool CastValue<T>(ParseNode op)
        {
            if (op.Value is T) return true;

            object val = op.Value;

            if (EvalConverter.CastParameter(ref val, typeof(T)))
            {
                op.Value = val;
            }

            return op.Value is T;
        }

        /// <summary>
        /// Compares by the given type's name: doubles match within 0.00001, DateTime and bool match
        /// after Convert, strings match by their text.
        /// </summary>
        protected static bool EqualValues(Type type, object val1, object val2)
        {
            switch (type.Name.ToUpper(CultureInfo.CurrentCulture))
            {
                case "DOUBLE":
                    return Math.Abs(Convert.ToDouble(val1) - Convert.ToDouble(val2)) < 0.00001;
                case "DATETIME":
                    return Convert.ToDateTime(val1) == Convert.ToDateTime(val2);
                case "STRING":
                    return val1.ToString() == val2.ToString();
                case "BOOLEAN":
                    return Convert.ToBoolean(val1) == Convert.ToBoolean(val2);
            }

            // Types not listed here compare with Equals.
            return Equals(val1, val2);
        }

        public override string ToString()
        {
            // Puts a string-typed node's token in single quotes, as it appears in error messages.
            return ValueType == typeof (string) ? "\'" + Token + "\'" : Token;
        }
    }
}
