namespace Allabex.Svod.Views.UI.DataConvert
{
    /// <summary>
    /// Data of the view's load convert data request.
    /// </summary>
    public class LoadConvertDataEventArgs : EventArgs
    {
        public string EventName { get; set; }

        public object Additional { get; set; }
    }
}
