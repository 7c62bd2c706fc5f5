namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's load saved form rights request.
    /// </summary>
    public class LoadSavedFormRightsEventArgs : EventArgs
    {
        public int SavedFormLink { get; set; }

        public object SelectedTask { get; set; }
    }
}
