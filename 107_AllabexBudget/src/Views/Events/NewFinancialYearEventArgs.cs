using System;

namespace Allabex.Budget.Views.Events
{
    /// <summary>
    /// The new financial year and the documents ticked for it, as a bit mask (1, 2, 4, 8, 16 in the
    /// order of the view's list).
    /// </summary>
    public class NewFinancialYearEventArgs : EventArgs
    {
        public int Year { get; set; }

        public int SelectedDocs { get; set; }
    }
}
