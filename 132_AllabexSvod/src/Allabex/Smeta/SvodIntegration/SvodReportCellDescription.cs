using System;
using System.Data;

namespace Allabex.Smeta.SvodIntegration
{
    /// <summary>
    /// A cell of a report table handed to the add-in that details it by the estimates: the form, the budget, the
    /// period, the table, the column and the row of the cell, the organization of the report and the rules of the
    /// detailing of the saved form.
    /// </summary>
    public class SvodReportCellDescription
    {
        public int FormLink { get; set; }

        public string FormCode { get; set; }

        public string BudgetCode { get; set; }

        public string BudgetName { get; set; }

        public int ColumnLink { get; set; }

        public string ColumnKey { get; set; }

        public int ColumnOrder { get; set; }

        public DateTime Date { get; set; }

        public bool IsSvod { get; set; }

        public int TableLink { get; set; }

        public int TableOrder { get; set; }

        public int PeriodType { get; set; }

        public int PeriodNumber { get; set; }

        public int PeriodYear { get; set; }

        public string RowCode { get; set; }

        public string GroupCode { get; set; }

        public string OrganizationCode { get; set; }

        public string OrganziationInn { get; set; }

        public string OrganizationKpp { get; set; }

        /// <summary>The rules of the detailing of the cells of the saved form.</summary>
        public DataTable Rules { get; set; }
    }
}
