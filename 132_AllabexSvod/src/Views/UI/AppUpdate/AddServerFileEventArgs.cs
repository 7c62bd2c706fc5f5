using System;

namespace Allabex.Svod.Views.UI.AppUpdate
{
    /// <summary>
    /// Data of the view's add server file request.
    /// </summary>
    public class AddServerFileEventArgs : EventArgs
    {
        public string FolderName { get; set; }

        public int FrameId { get; set; }

        public object Files { get; set; }

        public DateTime Date { get; set; }

        public string Comment { get; set; }

        public DateTime LoadDate { get; set; }

        public object Types { get; set; }
    }
}
