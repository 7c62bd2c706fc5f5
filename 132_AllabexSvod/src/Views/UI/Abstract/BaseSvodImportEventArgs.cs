namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's base svod import request.
    /// </summary>
    public class BaseSvodImportEventArgs : EventArgs
    {
    }
}
