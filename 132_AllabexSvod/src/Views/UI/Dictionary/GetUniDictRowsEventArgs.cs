namespace Allabex.Svod.Views.UI.Dictionary
{
    /// <summary>
    /// Data of the view's get uni dict rows request.
    /// </summary>
    public class GetUniDictRowsEventArgs : EventArgs
    {
        public int DictionLink { get; set; }
    }
}
