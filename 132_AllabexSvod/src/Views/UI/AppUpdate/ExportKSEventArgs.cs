namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// Data of the view's export KS request.
    /// </summary>
    public class ExportKSEventArgs : EventArgs
    {
        public bool DelSystemRules { get; set; }

        public bool DelUserRules { get; set; }

        public bool ExportOnlyTitle { get; set; }

        public Allabex.Svod.Utils.Enums.DataSourceTypeEOD SourceType { get; set; }
    }
}
