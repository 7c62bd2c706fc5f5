namespace Allabex.Svod.Views.UI.Dictionary
{
    /// <summary>
    /// Data of the view's load data table request.
    /// </summary>
    public class LoadDataTableEventArgs : EventArgs
    {
        public object Data { get; set; }
    }
}
