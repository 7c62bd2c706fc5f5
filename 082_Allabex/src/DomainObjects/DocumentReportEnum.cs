namespace Allabex.Reports.DomainObjects
{
    /// <summary>
    /// Switches of document reports.
    /// </summary>
    public static class DocumentReportEnum
    {
        /// <summary>
        /// Which databases a report takes data from.
        /// </summary>
        public enum VariousDBMode
        {
            None,
            All
        }
    }
}
