using System;

namespace Allabex.Meta.Views.Objects
{
    /// <summary>
    /// The event a control reports (State), the state of its value (Status) and the row it happened in.
    /// </summary>
    [Serializable]
    public class ControlStateInfo
    {
        public ControlState State { get; set; }

        public ControlStatus Status { get; set; }

        public int RowIndex { get; set; }

        public int ColumnIndex { get; set; }

        /// <summary>Index of the row among the grid's rows as shown (RowIndex is the data row's).</summary>
        public int VisibleRowIndex { get; set; }

        /// <summary>Index of the parent row as shown, in a grid of bands (-1: none).</summary>
        public int ParentVisibleRowIndex { get; set; }

        /// <summary>Number of rows of the grid.</summary>
        public int RowsCount { get; set; }

        public string Message { get; set; }

        /// <summary>Text that explains the Status to the user (the tooltip of the control).</summary>
        public string ControlStatusDescription { get; set; }
    }
}
