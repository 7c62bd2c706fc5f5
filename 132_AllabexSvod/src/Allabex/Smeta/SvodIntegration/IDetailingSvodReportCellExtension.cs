namespace Allabex.Smeta.SvodIntegration
{
    /// <summary>
    /// An add-in that details a cell of a report table (by the estimates); the report table asks the first active one.
    /// </summary>
    public interface IDetailingSvodReportCellExtension
    {
        /// <summary>Details the cell <paramref name="cell"/>.</summary>
        void DetailSvodReportCell(SvodReportCellDescription cell);
    }
}
