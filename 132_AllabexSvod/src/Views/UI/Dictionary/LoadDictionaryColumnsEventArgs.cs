namespace Allabex.Svod.Views.UI.Dictionary
{
    /// <summary>
    /// Data of the view's load dictionary columns request.
    /// </summary>
    public class LoadDictionaryColumnsEventArgs : EventArgs
    {
        public object OutcomeInfo { get; set; }

        public int DictionLink { get; set; }
    }
}
