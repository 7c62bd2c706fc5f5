namespace Allabex.Svod.Views.ViewStates.Selection
{
    /// <summary>
    /// Data of the view's open selection request.
    /// </summary>
    public class OpenSelectionEventArgs : EventArgs
    {
        public int SelectionLink { get; set; }

        public object Settings { get; set; }
    }
}
