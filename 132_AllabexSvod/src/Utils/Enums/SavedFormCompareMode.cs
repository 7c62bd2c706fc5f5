namespace Allabex.Svod.Utils.Enums
{
    /// <summary>
    /// How two reports are compared: the detailed comparison, only the differing cells, or as an HTML table.
    /// </summary>
    public enum SavedFormCompareMode
    {
        Detailed,
        Different,
        HtmlTable
    }
}
