namespace Allabex.Svod.Views.UI.User
{
    /// <summary>
    /// Data of the view's load form tables request.
    /// </summary>
    public class LoadFormTablesEventArgs : EventArgs
    {
        public int FormLink { get; set; }
    }
}
