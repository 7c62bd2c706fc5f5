namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's load task rights request.
    /// </summary>
    public class LoadTaskRightsEventArgs : EventArgs
    {
    }
}
