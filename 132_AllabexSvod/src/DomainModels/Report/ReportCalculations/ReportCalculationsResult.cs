using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainModels.Report.ReportCalculations
{
    /// <summary>
    /// What <see cref="ReportCalculationsModel.CalculateResults"/> gives back: the result of the
    /// calculation of the totals of saved forms (its error and protocol).
    /// </summary>
    public class ReportCalculationsResult
    {
        public SvodSaveResult SaveResult { get; set; }
    }
}
