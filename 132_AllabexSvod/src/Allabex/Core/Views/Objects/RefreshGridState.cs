using System.Collections.Generic;

namespace Allabex.Core.Views.Objects
{
    /// <summary>
    /// How a grid over the local database redraws: the kind of refresh (<see cref="Mode"/>), the
    /// ordered table it now shows, the records whose mark changed (to <see cref="CheckedValue"/>),
    /// or the progress of a batch read.
    /// </summary>
    public class RefreshGridState
    {
        public enum RefreshMode
        {
            Refresh,
            Reload,
            RefreshSort,
            RefreshFilter,
            RefreshAndChangePage,
            RefreshAndStaySamePage,
            RefreshAndStaySamePageOrFirstPageIfRecordWasChanged,
            CheckedColumnsAffected
        }

        public RefreshGridState()
        {
        }

        public RefreshGridState(RefreshMode mode)
        {
            Mode = mode;
        }

        public RefreshGridState(int percentProgress, object state)
        {
            PercentProgress = percentProgress;
            State = state;
        }

        public RefreshGridState(List<int> selectedIds, string checkedColumn, int checkedValue)
        {
            Mode = RefreshMode.CheckedColumnsAffected;
            SelectedIds = selectedIds;
            CheckedColumn = checkedColumn;
            CheckedValue = checkedValue;
        }

        public RefreshMode Mode { get; }

        public string TableOrdered { get; set; }

        public int? PercentProgress { get; }

        public object State { get; }

        public List<int> SelectedIds { get; }

        public string CheckedColumn { get; }

        public int CheckedValue { get; }
    }
}
