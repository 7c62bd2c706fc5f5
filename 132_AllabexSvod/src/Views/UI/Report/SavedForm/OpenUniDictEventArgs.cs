namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's open uni dict request.
    /// </summary>
    public class OpenUniDictEventArgs : EventArgs
    {
        public int DictionLink { get; set; }

        public int? DictionRowLink { get; set; }

        public int? DictionRowHistoryLink { get; set; }
    }
}
