using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Report
{
    /// <summary>
    /// Data of the view's get sign data request.
    /// </summary>
    public class GetSignDataEventArgs : EventArgs
    {
        public List<int> SaveFormLinks { get; set; }

        public List<int> SavedFormLinks { get; set; }
    }
}
