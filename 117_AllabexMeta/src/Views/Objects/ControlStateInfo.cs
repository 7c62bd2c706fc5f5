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

        public string Message { get; set; }

        /// <summary>Text that explains the Status to the user (the tooltip of the control).</summary>
        public string ControlStatusDescription { get; set; }
    }
}
