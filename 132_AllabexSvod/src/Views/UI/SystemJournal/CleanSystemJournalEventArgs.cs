using System;

namespace Allabex.Svod.Views.UI.SystemJournal
{
    /// <summary>
    /// Data of the view's clean system journal request.
    /// </summary>
    public class CleanSystemJournalEventArgs : EventArgs
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
