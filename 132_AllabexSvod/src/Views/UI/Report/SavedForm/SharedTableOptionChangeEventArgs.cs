namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's shared table option change request.
    /// </summary>
    public class SharedTableOptionChangeEventArgs : EventArgs
    {
    }
}
