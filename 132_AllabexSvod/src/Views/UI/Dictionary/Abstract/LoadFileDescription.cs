using System.IO;

namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// A file the view asks to download: its link and name, the report it belongs to (<see cref="SavedFormLink"/>), and where its
    /// content goes (<see cref="OutputStream"/>, else the file <see cref="PathToSave"/>).
    /// </summary>
    public class LoadFileDescription
    {
        public int FileLink { get; set; }

        public string FileName { get; set; }

        public int SavedFormLink { get; set; }

        public Stream OutputStream { get; set; }

        public string PathToSave { get; set; }
    }
}
