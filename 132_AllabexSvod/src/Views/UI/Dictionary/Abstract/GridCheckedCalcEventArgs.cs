namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// Data of the view's grid checked calc request.
    /// </summary>
    public class GridCheckedCalcEventArgs : EventArgs
    {
        public int CheckedCount { get; set; }

        public object BandKey { get; set; }

        public object CheckedColumn { get; set; }
    }
}
