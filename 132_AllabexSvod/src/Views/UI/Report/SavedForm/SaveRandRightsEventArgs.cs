namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's save rand rights request.
    /// </summary>
    public class SaveRandRightsEventArgs : EventArgs
    {
        public bool Del { get; set; }

        public System.Data.DataTable Rand { get; set; }

        public object DenyMode { get; set; }
    }
}
