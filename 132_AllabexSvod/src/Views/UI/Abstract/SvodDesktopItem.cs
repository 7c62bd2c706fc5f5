namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// A document the user sends to the desktop.
    /// </summary>
    public class SvodDesktopItem
    {
        /// <summary>Kind of the document's source.</summary>
        public object SourceType { get; set; }

        public string Code { get; set; }

        public string DocCode { get; set; }

        public string Image { get; set; }

        public string Name { get; set; }

        /// <summary>Link of the document in its source.</summary>
        public object Link { get; set; }

        public string NodeSType { get; set; }
    }
}
