namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's attached file data requested request.
    /// </summary>
    public class AttachedFileDataRequestedEventArgs : EventArgs
    {
        public int NewsLink { get; set; }

        public int FileLink { get; set; }

        public object Action { get; set; }
    }
}
