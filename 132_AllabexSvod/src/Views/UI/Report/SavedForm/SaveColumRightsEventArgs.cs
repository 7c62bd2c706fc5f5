namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's save colum rights request.
    /// </summary>
    public class SaveColumRightsEventArgs : EventArgs
    {
        public System.Data.DataTable Rights { get; set; }

        public object DenyMode { get; set; }
    }
}
