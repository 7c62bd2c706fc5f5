namespace Allabex.Svod.Views.UI.Dictionary.SystemDictions
{
    /// <summary>
    /// Data of the view's options export xml request.
    /// </summary>
    public class OptionsExportXmlEventArgs : EventArgs
    {
        public string DirectoryName { get; set; }
    }
}
