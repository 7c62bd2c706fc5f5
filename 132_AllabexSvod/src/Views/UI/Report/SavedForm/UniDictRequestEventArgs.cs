using System;
using System.Data;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's uni dict request request.
    /// </summary>
    public class UniDictRequestEventArgs : EventArgs
    {
        public int DictionLink { get; set; }

        public DataSet UniDict { get; set; }

        public DateTime Date { get; set; }

        public bool UseDirty { get; set; }
    }
}
