using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's base svod export request.
    /// </summary>
    public class BaseSvodExportEventArgs : EventArgs
    {
        public List<int> CheckedItems { get; set; }
    }
}
