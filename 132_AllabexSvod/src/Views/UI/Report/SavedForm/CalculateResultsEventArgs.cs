namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's calculate results request.
    /// </summary>
    public class CalculateResultsEventArgs : EventArgs
    {
        public byte? SavedFormCalculateResultsMethodOverride { get; set; }
    }
}
