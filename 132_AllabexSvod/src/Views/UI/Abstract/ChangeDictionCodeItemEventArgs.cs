namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's change diction code item request.
    /// </summary>
    public class ChangeDictionCodeItemEventArgs : EventArgs
    {
        public int LinkFrom { get; set; }

        public int LinkTo { get; set; }

        public object Order { get; set; }
    }
}
