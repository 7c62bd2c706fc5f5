using Allabex.Core.DomainModels;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's analyse report table request.
    /// </summary>
    public class AnalyseReportTableEventArgs : EventArgs
    {
        public int TableLink { get; set; }

        public IOutcomeInfo OutcomeInfo { get; set; }
    }
}
