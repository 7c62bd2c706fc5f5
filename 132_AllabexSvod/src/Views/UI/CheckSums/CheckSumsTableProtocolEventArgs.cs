namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's check sums table protocol request.
    /// </summary>
    public class CheckSumsTableProtocolEventArgs : EventArgs
    {
        public int TableLink { get; set; }
    }
}
