using Allabex.Core.Data;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's open saved form request.
    /// </summary>
    public class OpenSavedFormEventArgs : EventArgs
    {
        public int SavedFormLink { get; set; }

        public DataSource DataSource { get; set; }

        public int HyperLink { get; set; }
    }
}
