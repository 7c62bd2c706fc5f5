namespace Allabex.Core.DomainModels
{
    /// <summary>
    /// Texts of the core's models that the reports show (each the text its name spells); internal, so it
    /// meets no other part's LocalizableResources.
    /// </summary>
    internal static class LocalizableResources
    {
        public static string Файлы_cd => "Файлы";
    }
}
