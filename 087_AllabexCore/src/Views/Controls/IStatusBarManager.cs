namespace Allabex.Core.Views.Controls
{
    /// <summary>
    /// The status bar of the main window: status text, a progress panel, the offline panel.
    /// </summary>
    public interface IStatusBarManager
    {
        string StatusText { get; set; }

        int ProgressPanelValue { get; set; }

        void SetStatusText(string text);

        void SetProgressPanelValue(int value);

        void SetProgressPanelText(string text);

        void ShowProgressPanel();

        void ShowProgressPanel(string label);

        void ShowProgressPanel(ProgressPanelCanceled progressPanelCanceled);

        void ShowProgressPanel(string label, ProgressPanelCanceled progressPanelCanceled);

        void HideProgressPanel();

        void Initialize();

        void UpdateOfflinePanel();
    }
}
