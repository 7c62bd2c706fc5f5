namespace Allabex.Svod.Views.UI.SystemJournal
{
    /// <summary>
    /// Data of the view's open system journal settings request.
    /// </summary>
    public class OpenSystemJournalSettingsEventArgs : EventArgs
    {
    }
}
