namespace Allabex.Svod.Views.UI.Dictionary.Heat
{
    /// <summary>
    /// Data of the view's heat protocol add file request.
    /// </summary>
    public class HeatProtocolAddFileEventArgs : EventArgs
    {
        public object Pathes { get; set; }
    }
}
