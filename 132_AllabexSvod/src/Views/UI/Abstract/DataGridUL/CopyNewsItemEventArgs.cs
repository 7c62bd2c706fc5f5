namespace Allabex.Svod.Views.UI.Abstract.DataGridUL
{
    /// <summary>
    /// Data of the view's copy news item request.
    /// </summary>
    public class CopyNewsItemEventArgs : EventArgs
    {
        public int NewsLink { get; set; }
    }
}
