using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's save file request.
    /// </summary>
    public class SaveFileEventArgs : EventArgs
    {
        public List<string> FilePathes { get; set; }

        public List<int> SuccesfullySavedFileLinks { get; set; }
    }
}
