namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's modify part item request.
    /// </summary>
    public class ModifyPartItemEventArgs : EventArgs
    {
        public object Part { get; set; }

        public string TermDescription { get; set; }

        public object PartItemColumns { get; set; }
    }
}
