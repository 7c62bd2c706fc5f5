namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's open inside KS request.
    /// </summary>
    public class OpenInsideKSEventArgs : EventArgs
    {
        public int FormLink { get; set; }

        public string FormCode { get; set; }
    }
}
