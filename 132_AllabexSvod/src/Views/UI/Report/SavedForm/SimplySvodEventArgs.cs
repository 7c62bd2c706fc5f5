namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's simply svod request.
    /// </summary>
    public class SimplySvodEventArgs : EventArgs
    {
    }
}
