namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's load task read only rights request.
    /// </summary>
    public class LoadTaskReadOnlyRightsEventArgs : EventArgs
    {
    }
}
