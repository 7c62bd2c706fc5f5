using System.Collections.Generic;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's get sertificates request.
    /// </summary>
    public class GetSertificatesEventArgs : EventArgs
    {
        public List<int> SaveFormLinks { get; set; }

        public List<int> SavedFormLinks { get; set; }
    }
}
