namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's open outside KS request.
    /// </summary>
    public class OpenOutsideKSEventArgs : EventArgs
    {
    }
}
