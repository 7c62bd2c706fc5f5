namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's edit schema request.
    /// </summary>
    public class EditSchemaEventArgs : EventArgs
    {
        public int LinkEdsSchema { get; set; }
    }
}
