using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's saved forms prepare import request.
    /// </summary>
    public class SavedFormsPrepareImportEventArgs : EventArgs
    {
        public List<int> SavedFormLinks { get; set; }
    }
}
