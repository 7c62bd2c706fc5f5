namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's actual news changed request.
    /// </summary>
    public class ActualNewsChangedEventArgs : EventArgs
    {
        public object Changes { get; set; }
    }
}
