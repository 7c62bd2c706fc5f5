using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's uni dict export request.
    /// </summary>
    public class UniDictExportEventArgs : EventArgs
    {
        public List<int> CheckedItems { get; set; }

        public List<int> SelectedRows { get; set; }
    }
}
