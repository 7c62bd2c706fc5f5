namespace Allabex.Svod.Views.UI.Dictionary.Abstract
{
    /// <summary>
    /// Data of the view's load file request.
    /// </summary>
    public class LoadFileEventArgs : EventArgs
    {
        public LoadFileEventArgs(object model)
        {
            Model = model;
        }

        public int FileLink { get; set; }

        public int SavedFormLink { get; set; }

        public string PathToSave { get; set; }

        public string FileName { get; set; }

        public object Model { get; set; }

        /// <summary>The file asked for, as one description.</summary>
        public LoadFileDescription File { get; set; }

        /// <summary>The files asked for (several at once), each as one description.</summary>
        public List<LoadFileDescription> Files { get; set; }
    }
}
