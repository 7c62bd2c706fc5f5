namespace Allabex.Svod.Views.UI.Selection
{
    /// <summary>
    /// Data of the view's load sidewall request.
    /// </summary>
    public class LoadSidewallEventArgs : EventArgs
    {
        public int DictionLink { get; set; }
    }
}
