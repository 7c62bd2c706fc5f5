namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// Data of the view's package export request.
    /// </summary>
    public class PackageExportEventArgs : EventArgs
    {
        public string DirectoryName { get; set; }
    }
}
