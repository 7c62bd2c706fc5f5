namespace Allabex.Svod.DomainPresenters.Presenters.ReportStruct
{
    /// <summary>
    /// The selections (RelationID) the dictionary of the report structures opens.
    /// </summary>
    public static class ReportStructDictionaryViewSelectRelations
    {
        /// <summary>The list of the forms.</summary>
        public const string FORM_LIST = "FORM_LIST";

        /// <summary>The control sums (rules) of a form to copy.</summary>
        public const string CHECK_SUMS_SELECT = "CHECK_SUMS_SELECT";
    }
}
