namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's load print report deadlines request.
    /// </summary>
    public class LoadPrintReportDeadlinesEventArgs : EventArgs
    {
        public int Year { get; set; }

        public int PeriodType { get; set; }

        public int PeriodNumber { get; set; }

        public bool IsOgv { get; set; }

        public bool IsVmo { get; set; }

        public bool IsTgvf { get; set; }

        public bool IsBudg { get; set; }

        public bool IsBuh { get; set; }
    }
}
