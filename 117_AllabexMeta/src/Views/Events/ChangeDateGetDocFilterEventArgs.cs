using System;

namespace Allabex.Meta.Views.Events
{
    /// <summary>
    /// A date (or a time) asked for a condition of the document filter: the cell's text and its stored
    /// value, the row and whether the answer goes back through the grid.
    /// </summary>
    public class ChangeDateGetDocFilterEventArgs : EventArgs
    {
        public ChangeDateGetDocFilterEventArgs(string[] data, bool isTime, int rowIndex, bool insertToGrid)
        {
            Data = data;
            IsTime = isTime;
            RowIndex = rowIndex;
            InsertToGrid = insertToGrid;
        }

        public string[] Data { get; private set; }

        public bool IsTime { get; private set; }

        public int RowIndex { get; private set; }

        public bool InsertToGrid { get; private set; }
    }
}
