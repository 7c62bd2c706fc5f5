namespace Allabex.Svod.Utils.Presenters
{
    /// <summary>
    /// Keys the screens of a report are opened under in the domain (each is the name of the key).
    /// </summary>
    public static class PresenterDomainKeys
    {
        /// <summary>The analysis of a row (or a table) of a report.</summary>
        public const string ROW_ANALYSIS = "ROW_ANALYSIS";
    }
}
