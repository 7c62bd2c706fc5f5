namespace Allabex.Svod.Views.UI.Report.ReportCalculations
{
    /// <summary>
    /// Data of the view's calculate request.
    /// </summary>
    public class CalculateEventArgs : EventArgs
    {
        public string TabMask { get; set; }

        public bool MakeBackUp { get; set; }
    }
}
