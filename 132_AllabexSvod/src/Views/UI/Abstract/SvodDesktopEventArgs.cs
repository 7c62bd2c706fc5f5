namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// The documents the user sends to a folder of the desktop.
    /// </summary>
    public class SvodDesktopEventArgs : EventArgs
    {
        public string FolderName { get; set; }

        public List<SvodDesktopItem> DesktopItems { get; set; } = new List<SvodDesktopItem>();
    }
}
