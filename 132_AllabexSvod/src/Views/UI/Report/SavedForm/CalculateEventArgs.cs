namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's calculate request.
    /// </summary>
    public class CalculateEventArgs : EventArgs
    {
        public object TabMask { get; set; }

        public object MakeBackUp { get; set; }
    }
}
