namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How the universal dictionaries a report form names go out with the form; the callers pass
    /// the mode as a number chosen in the export settings.
    /// </summary>
    public enum ExportUniDictMode
    {
        /// <summary>The universal dictionaries go out with the form (the mode the form list's sync takes when none is chosen).</summary>
        ExportUNIDICT
    }
}
