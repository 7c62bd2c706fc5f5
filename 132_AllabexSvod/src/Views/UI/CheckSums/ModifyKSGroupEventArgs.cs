namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's modify KS group request.
    /// </summary>
    public class ModifyKSGroupEventArgs : EventArgs
    {
        public int GroupLink { get; set; }

        public object Data { get; set; }

        public string Code { get; set; }

        public bool CopyRules { get; set; }
    }
}
