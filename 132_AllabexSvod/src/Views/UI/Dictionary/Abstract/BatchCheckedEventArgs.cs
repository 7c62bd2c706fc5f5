using Allabex.Core.Views;

using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// Data of the view's batch checked request.
    /// </summary>
    public class BatchCheckedEventArgs : EventArgs
    {
        /// <summary>
        /// Called once the marks are set and the grid is refreshed.
        /// </summary>
        public delegate void BatchCheckCallbackDelegate(object result);

        public string TableName { get; set; }

        public string CheckedColumn { get; set; }

        public List<int> SelectedIds { get; set; }

        public int ActiveRowCheckedValue { get; set; }

        public bool IsSorted { get; set; }

        public CheckingMode Mode { get; set; }

        public BatchCheckCallbackDelegate BatchCheckCallback { get; set; }
    }
}
