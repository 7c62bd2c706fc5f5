namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's get issues list request.
    /// </summary>
    public class GetIssuesListEventArgs : EventArgs
    {
        public object Result { get; set; }
    }
}
