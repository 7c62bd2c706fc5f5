namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// Data of the view's convert request.
    /// </summary>
    public class ConvertEventArgs : EventArgs
    {
        public DataConvertDescription Description { get; set; }
    }
}
