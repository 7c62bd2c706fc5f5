namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// Data of the view's open base dictionary request.
    /// </summary>
    public class OpenBaseDictionaryEventArgs : EventArgs
    {
        public object Container { get; set; }

        public int ActivateLink { get; set; }

        public bool? MultiSelect { get; set; }
    }
}
