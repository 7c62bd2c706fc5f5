/*
 * Carries a copy-report request to the presenter: the period, the form code and the links of the
 * form and saved form to copy.
 */
using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's copy report request.
    /// </summary>
    public class CopyReportEventArgs : EventArgs
    {
        public int Year { get; set; }

        public string FormCode { get; set; }

        public int PeriodType { get; set; }

        public int PeriodNumber { get; set; }

        public object TaskPeriodType { get; set; }

        /// <summary>
        /// Null unless whoever raises the event sets it.
        /// </summary>
        public List<int> ActiveLinks { get; set; }

        public int LinkForm { get; set; }

        public int LinkSavedForm { get; set; }
    }
}
