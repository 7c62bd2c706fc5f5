namespace Allabex.Svod.Views.UI.EOD.Skif
{
    /// <summary>
    /// Data of the view's skif export reports request.
    /// </summary>
    public class SkifExportReportsEventArgs : EventArgs
    {
        public object Ids { get; set; }

        public object Format { get; set; }
    }
}
