namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's load read only rights request.
    /// </summary>
    public class LoadReadOnlyRightsEventArgs : EventArgs
    {
    }
}
