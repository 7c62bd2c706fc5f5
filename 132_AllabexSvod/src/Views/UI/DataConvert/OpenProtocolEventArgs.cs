namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// Data of the view's open protocol request.
    /// </summary>
    public class OpenProtocolEventArgs : EventArgs
    {
    }
}
