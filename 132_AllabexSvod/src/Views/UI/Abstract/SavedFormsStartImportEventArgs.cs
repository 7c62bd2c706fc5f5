using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's saved forms start import request.
    /// </summary>
    public class SavedFormsStartImportEventArgs : EventArgs
    {
        public List<int> SavedFormLinks { get; set; }
    }
}
