namespace Allabex.Svod.Utils.Structures.Report.SavedForm
{
    /// <summary>
    /// How the export of the signatures of a saved form ended.
    /// </summary>
    public enum EdsExportResult
    {
        SUCCESS,
        ERROR
    }
}
