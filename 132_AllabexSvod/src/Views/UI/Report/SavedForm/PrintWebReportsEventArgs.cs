using Allabex.Svod.Utils.Utils;
using Allabex.Core.Collections;

namespace Allabex.Svod.Views.UI.Report.SavedForm
{
    /// <summary>
    /// Data of the view's print web reports request.
    /// </summary>
    public class PrintWebReportsEventArgs : EventArgs
    {
        public PrintReportEventArgs PrintArgs { get; set; }

        public SerializableDictionary<string> Dictionary { get; set; }
    }
}
