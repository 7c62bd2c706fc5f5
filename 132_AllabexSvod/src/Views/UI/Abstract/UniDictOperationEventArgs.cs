namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's uni dict operation request.
    /// </summary>
    public class UniDictOperationEventArgs : EventArgs
    {
        public string OperationCode { get; set; }

        public object EventArgs { get; set; }
    }
}
