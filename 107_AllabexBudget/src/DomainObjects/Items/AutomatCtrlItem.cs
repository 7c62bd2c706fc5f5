using System;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Budget.DomainObjects.Items
{
    /// <summary>
    /// A column of an automat's protocol, made from its row: how its value is got (ColumnType) and the
    /// object the column comes from (empty for a column the user added).
    /// </summary>
    [Serializable]
    public class AutomatCtrlItem : DataNavigationItem
    {
        /// <summary>
        /// A column's kind: a constant one (no formula), one computed by an expression shown read-only, or
        /// one with a function the user edits; the views of the two generations name them in two ways.
        /// </summary>
        public enum CtrlColumnType
        {
            CONST,
            EXPRESSION,
            FUNCTION,

            Regular = CONST,
            Formula = EXPRESSION,
            Link = FUNCTION
        }

        public CtrlColumnType ColumnType { get; set; }

        public string Object { get; set; }
    }
}
