using System.Data;

namespace Allabex.Svod.DomainModels.Report.SavedForm
{
    /// <summary>
    /// The settings of the report screen: the values of the options that decide what the user may see
    /// and do in the report (CODE, VALUE), as they were last calculated for the user.
    /// </summary>
    public class ReportSettings
    {
        /// <summary>The values of the access options (CODE, VALUE; null: not calculated yet).</summary>
        public DataTable ReportAccessOptions { get; private set; }

        /// <summary>Keeps the values of the access options <paramref name="options"/>.</summary>
        public void SetReportAccessOptions(DataTable options)
        {
            ReportAccessOptions = options;
        }
    }
}
