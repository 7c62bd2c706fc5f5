using System.Threading;
using Allabex.Core.Views.Events;
using Allabex.Svod.Utils.Utils;
using Allabex.Svod.Views.UI.Report.SavedForm;
using Allabex.Core.Collections;

namespace Allabex.Svod.Views.UI.Abstract
{
    /// <summary>
    /// View of the web printable screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IWebPrintableView : IBaseSvodView
    {
        event ViewEventHandler<IBaseSvodView, PrintWebReportsEventArgs> PrintWebReports;

        void SetAdditionalPrintOptions(PrintReportEventArgs printArgs);
        void SetPrintResult(PrintReportEventArgs printArgs, SerializableDictionary<string> additional);
        System.Threading.Tasks.Task SetPrintResultAsync(PrintReportEventArgs printArgs, SerializableDictionary<string> additional, CancellationToken cancellationToken);
    }
}
