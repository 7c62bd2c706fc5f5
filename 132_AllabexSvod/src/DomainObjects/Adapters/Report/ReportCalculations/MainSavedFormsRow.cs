using System.Data;

namespace Allabex.Svod.DomainObjects.Adapters.Report.ReportCalculations
{
    /// <summary>
    /// A row of the saved reports (T10MAINSAVEDFORMS) made for a report to be created: its period, budget and
    /// organization, read as the creation protocol writes them.
    /// </summary>
    public class MainSavedFormsRow : DataRow
    {
        public MainSavedFormsRow(DataRowBuilder builder)
            : base(builder)
        {
        }

        public string GetPeriodString()
        {
            throw new System.NotSupportedException("How a saved report's period is written in the creation protocol is shown in no part");
        }

        public string GetBudgetString()
        {
            throw new System.NotSupportedException("How a saved report's budget is written in the creation protocol is shown in no part");
        }

        public string GetOrganizationString()
        {
            throw new System.NotSupportedException("How a saved report's organization is written in the creation protocol is shown in no part");
        }
    }
}
