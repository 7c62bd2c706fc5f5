namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's calculate table results request.
    /// </summary>
    public class CalculateTableResultsEventArgs : EventArgs
    {
        public int? TableLink { get; set; }
    }
}
