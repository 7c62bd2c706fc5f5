namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's open entity request.
    /// </summary>
    public class OpenEntityEventArgs : EventArgs
    {
        public string ObjectCode { get; set; }

        public object OutcomeInfo { get; set; }

        public int Link { get; set; }
    }
}
