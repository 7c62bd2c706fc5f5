namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's copy check sum request.
    /// </summary>
    public class CopyCheckSumEventArgs : EventArgs
    {
        public object RowType { get; set; }

        public int RowLink { get; set; }

        public object Part { get; set; }
    }
}
