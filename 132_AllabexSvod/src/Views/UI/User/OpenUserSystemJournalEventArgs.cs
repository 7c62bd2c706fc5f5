namespace Allabex.Svod.Views.UI.User
{
    /// <summary>
    /// Data of the view's open user system journal request.
    /// </summary>
    public class OpenUserSystemJournalEventArgs : EventArgs
    {
        public int UserLink { get; set; }

        public string Login { get; set; }
    }
}
