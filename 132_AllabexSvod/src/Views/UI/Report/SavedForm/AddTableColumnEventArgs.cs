namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's add table column request.
    /// </summary>
    public class AddTableColumnEventArgs : EventArgs
    {
        public int GroupIndex { get; set; }

        public object TypeCol { get; set; }
    }
}
