namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// Data of the view's open form request.
    /// </summary>
    public class OpenFormEventArgs : EventArgs
    {
        public int FormLink { get; set; }
    }
}
