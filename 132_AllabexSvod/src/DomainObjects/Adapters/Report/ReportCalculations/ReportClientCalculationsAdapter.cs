using Allabex.Svod.Utils.Structures;

namespace Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations
{
    /// <summary>
    /// The calculations of the totals of saved forms done on the client.
    /// </summary>
    public static class ReportClientCalculationsAdapter
    {
        /// <summary>
        /// The result of a calculation of the totals of saved forms: 0 in <see cref="SvodSaveResult.ErrorID"/>
        /// when it went through, else the protocol of what went wrong.
        /// </summary>
        public class SavedFormCalculationResult : SvodSaveResult
        {
        }
    }
}
