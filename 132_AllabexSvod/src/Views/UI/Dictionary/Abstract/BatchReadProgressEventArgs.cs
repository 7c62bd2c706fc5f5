namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// Data of the view's batch read progress request.
    /// </summary>
    public class BatchReadProgressEventArgs : EventArgs
    {
        public int PercentProgress { get; set; }

        public object State { get; set; }
    }
}
