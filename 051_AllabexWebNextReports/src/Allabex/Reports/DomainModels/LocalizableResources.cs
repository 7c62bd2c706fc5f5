namespace Allabex.Reports.DomainModels
{
    /// <summary>
    /// Texts of the report models that the reports show (each the text its name spells); internal, so it
    /// meets no other part's LocalizableResources.
    /// </summary>
    internal static class LocalizableResources
    {
        public static string ReportManagerModel_сохраненные_отчеты => "сохраненные отчеты";
    }
}
