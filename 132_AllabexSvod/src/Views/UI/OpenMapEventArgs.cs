namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's open map request.
    /// </summary>
    public class OpenMapEventArgs : EventArgs
    {
    }
}
