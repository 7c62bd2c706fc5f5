namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's edit schema request.
    /// </summary>
    public class EditSchemaEventArgs : EventArgs
    {
        public object LinkEdsSchema { get; set; }
    }
}
