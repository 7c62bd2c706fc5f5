using System.Data;

namespace Allabex.Svod.Views.UI
{
    /// <summary>
    /// Data of the view's print report deadlines request.
    /// </summary>
    public class PrintReportDeadlinesEventArgs : EventArgs
    {
        public DataSet Data { get; set; }
    }
}
