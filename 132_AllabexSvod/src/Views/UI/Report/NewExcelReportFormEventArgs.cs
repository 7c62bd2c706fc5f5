namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's new excel report form request.
    /// </summary>
    public class NewExcelReportFormEventArgs : EventArgs
    {
    }
}
