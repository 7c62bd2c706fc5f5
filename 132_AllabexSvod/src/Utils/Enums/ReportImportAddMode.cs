namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How an imported report is added when the saved form it fills already exists
    /// (<see cref="NEW"/>: as a new saved form).
    /// </summary>
    public enum ReportImportAddMode
    {
        NEW = 0
    }
}
