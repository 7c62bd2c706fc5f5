namespace Allabex.Svod.Views.UI.Dictionary.Heat
{
    /// <summary>
    /// Data of the view's heat protocol load file request.
    /// </summary>
    public class HeatProtocolLoadFileEventArgs : EventArgs
    {
        public object DataFile { get; set; }
    }
}
