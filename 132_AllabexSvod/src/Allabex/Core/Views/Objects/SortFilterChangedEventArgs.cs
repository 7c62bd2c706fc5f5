using System;

namespace Allabex.Core.Views.Objects
{
    /// <summary>
    /// The grid's sorting or filtering of a table of the local database changed: the table, the
    /// sort statement, the filter with its values, what changed (<see cref="Mode"/>), and the call
    /// the grid waits on until the ordered table is ready.
    /// </summary>
    public class SortFilterChangedEventArgs : EventArgs
    {
        public enum ChangeMode
        {
            Sort,
            Filter,
            Refresh,
            Clear
        }

        public SortFilterChangedEventArgs(string tableName, string sortStatement, string filter, object[] filterValues, ChangeMode mode,
            Action<object> filterChangedCallback)
        {
            TableName = tableName;
            SortStatement = sortStatement;
            Filter = filter;
            FilterValues = filterValues;
            Mode = mode;
            FilterChangedCallback = filterChangedCallback;
        }

        public string TableName { get; }

        public string SortStatement { get; }

        public string Filter { get; }

        public object[] FilterValues { get; }

        public ChangeMode Mode { get; }

        public Action<object> FilterChangedCallback { get; }
    }
}
