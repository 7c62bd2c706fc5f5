namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's table column move request.
    /// </summary>
    public class TableColumnMoveEventArgs : EventArgs
    {
        public object Column { get; set; }
    }
}
