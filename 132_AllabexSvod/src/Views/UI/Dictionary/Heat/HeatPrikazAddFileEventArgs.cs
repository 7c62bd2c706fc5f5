namespace Allabex.Svod.Views.UI.Dictionary.Heat
{
    /// <summary>
    /// Data of the view's heat prikaz add file request.
    /// </summary>
    public class HeatPrikazAddFileEventArgs : EventArgs
    {
        public object Pathes { get; set; }
    }
}
