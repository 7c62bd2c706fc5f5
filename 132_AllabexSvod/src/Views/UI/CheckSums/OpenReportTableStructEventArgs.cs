using System;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's open report table struct request.
    /// </summary>
    public class OpenReportTableStructEventArgs : EventArgs
    {
        public int TableLink { get; set; }

        public int FormLink { get; set; }

        public DateTime Date { get; set; }

        public object Container { get; set; }
    }
}
