namespace Allabex.WebNext.Reports.Services
{
    /// <summary>
    /// Builds the settings of the spreadsheet editor on a Razor page; the host registers its own.
    /// </summary>
    public interface ISpreadsheetBuilder : IRazorEditorBuilder
    {
    }
}
