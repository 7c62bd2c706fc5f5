using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.CheckSums
{
    /// <summary>
    /// Data of the view's delete KS group request.
    /// </summary>
    public class DeleteKSGroupEventArgs : EventArgs
    {
        public List<int> GroupLinks { get; set; }
    }
}
