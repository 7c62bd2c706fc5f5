namespace Allabex.Svod.Views.UI.Options
{
    /// <summary>
    /// Data of the view's load meta option request.
    /// </summary>
    public class LoadMetaOptionEventArgs : EventArgs
    {
        public string OptionCode { get; set; }
    }
}
