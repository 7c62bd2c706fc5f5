namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// The kind of the file a test of a saved form's calculation keeps its result in: the csv of a check of the control sums.
    /// </summary>
    public enum ExportFileType
    {
        CsvCheck
    }
}
