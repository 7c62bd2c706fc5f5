namespace Allabex.Core.Views.Controls
{
    /// <summary>
    /// The user has cancelled the operation shown in the status bar's progress panel.
    /// </summary>
    public delegate void ProgressPanelCanceled();
}
