namespace Allabex.Svod.Views.UI.Dictionary.Heat
{
    /// <summary>
    /// Data of the view's heat prikaz load file request.
    /// </summary>
    public class HeatPrikazLoadFileEventArgs : EventArgs
    {
        public object DataFile { get; set; }
    }
}
