namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How the universal dictionaries a report form names go out with the form; the callers pass
    /// the mode as a number chosen in the export settings.
    /// </summary>
    public enum ExportUniDictMode
    {
    }
}
