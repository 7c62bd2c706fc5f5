namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's copy schema request.
    /// </summary>
    public class CopySchemaEventArgs : EventArgs
    {
        public int LinkEdsSchema { get; set; }
    }
}
