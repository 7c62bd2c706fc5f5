namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// Data of the view's export KS request.
    /// </summary>
    public class ExportKSEventArgs : EventArgs
    {
        public object DelSystemRules { get; set; }

        public object DelUserRules { get; set; }

        public string ExportOnlyTitle { get; set; }

        public object SourceType { get; set; }
    }
}
