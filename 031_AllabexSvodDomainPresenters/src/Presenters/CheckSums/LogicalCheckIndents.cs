namespace Allabex.Svod.DomainPresenters.Presenters.CheckSums
{
    /// <summary>
    /// The entities (EntityID) of the screens of the logical checks of the reports.
    /// </summary>
    public static class LogicalCheckIndents
    {
        /// <summary>The checks inside one document.</summary>
        public const string CHECK_SUMS_DOCUMENT_INSIDE = "CHECK_SUMS_DOCUMENT_INSIDE";

        /// <summary>The checks between documents.</summary>
        public const string CHECK_SUMS_BETWEEN_DOCUMENT = "CHECK_SUMS_BETWEEN_DOCUMENT";
    }
}
