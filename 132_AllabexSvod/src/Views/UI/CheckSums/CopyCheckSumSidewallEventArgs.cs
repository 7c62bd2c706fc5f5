namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's copy check sum sidewall request.
    /// </summary>
    public class CopyCheckSumSidewallEventArgs : EventArgs
    {
        public object RowType { get; set; }

        public int RowLink { get; set; }

        public int LinkDictionRowSidewall { get; set; }

        public object CodeSidewall { get; set; }
    }
}
