using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// Data of the view's delete uni dict request.
    /// </summary>
    public class DeleteUniDictEventArgs : EventArgs
    {
        public List<int> Links { get; set; }
    }
}
