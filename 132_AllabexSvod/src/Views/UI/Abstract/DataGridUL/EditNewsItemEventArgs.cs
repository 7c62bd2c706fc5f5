namespace Allabex.Svod.Views.UI.Abstract.DataGridUL
{
    /// <summary>
    /// Data of the view's edit news item request.
    /// </summary>
    public class EditNewsItemEventArgs : EventArgs
    {
        public int NewsLink { get; set; }
    }
}
