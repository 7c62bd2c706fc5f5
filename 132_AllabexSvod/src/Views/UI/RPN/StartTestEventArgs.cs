namespace Allabex.Svod.Views.UI.RPN
{
    /// <summary>
    /// Data of the view's start test request.
    /// </summary>
    public class StartTestEventArgs : EventArgs
    {
    }
}
