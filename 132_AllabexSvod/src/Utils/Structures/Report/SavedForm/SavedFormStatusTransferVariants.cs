using System.Collections.Generic;

namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// The statuses a report may be moved to from its current one (the status editor's choices).
    /// </summary>
    public class SavedFormStatusTransferVariants
    {
        /// <summary>The link of the report's current status.</summary>
        public int CurrentStatus { get; set; }

        public List<SavedFormStatusItem> Items { get; } = new List<SavedFormStatusItem>();
    }
}
