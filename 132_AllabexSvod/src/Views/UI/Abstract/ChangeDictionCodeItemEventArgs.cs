namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's change diction code item request.
    /// </summary>
    public class ChangeDictionCodeItemEventArgs : EventArgs
    {
        public object LinkFrom { get; set; }

        public object LinkTo { get; set; }

        public object Order { get; set; }
    }
}
