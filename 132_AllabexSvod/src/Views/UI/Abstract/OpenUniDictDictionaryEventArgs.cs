namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's open uni dict dictionary request.
    /// </summary>
    public class OpenUniDictDictionaryEventArgs : EventArgs
    {
        public int DictionLink { get; set; }

        public int? SelfLink { get; set; }

        public int? Order { get; set; }

        public string ShortName { get; set; }

        public int? CopyLink { get; set; }

        /// <summary>How the dictionary is opened.</summary>
        public Allabex.Svod.Utils.Enums.UniDictIdentifierOpenMode OpenMode { get; set; }
    }
}
