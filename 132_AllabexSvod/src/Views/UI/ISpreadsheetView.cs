using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// The view of a spreadsheet (the office spreadsheets of the application).
    /// </summary>
    public interface ISpreadsheetView : IView
    {
    }
}
