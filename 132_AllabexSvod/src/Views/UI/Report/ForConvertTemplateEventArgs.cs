namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's for convert template request.
    /// </summary>
    public class ForConvertTemplateEventArgs : EventArgs
    {
        public int FormLink { get; set; }
    }
}
