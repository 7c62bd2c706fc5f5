namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// Data of the view's edit base dictionary entity request.
    /// </summary>
    public class EditBaseDictionaryEntityArgs : EventArgs
    {
        public int Link { get; set; }

        public int? CopyLink { get; set; }
    }
}
