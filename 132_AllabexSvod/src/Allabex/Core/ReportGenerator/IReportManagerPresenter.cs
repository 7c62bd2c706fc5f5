using System.Collections.Generic;
using Allabex.Core.DomainObjects.ReportManager;

namespace Allabex.Core.ReportGenerator
{
    /// <summary>
    /// The report manager's presenter as the print path sees it: it sends the built documents of report
    /// tasks to the file archive.
    /// </summary>
    public interface IReportManagerPresenter
    {
        void SendTaskToFileArchive(ReportTask task, string catalog, string cardType, string title);

        void SendSvodTasksToFileArchive(List<ReportTask> tasks, string catalog, string cardType, bool oneCard);

        /// <summary>The report manager's window.</summary>
        Allabex.Core.Views.UI.ReportManager.IReportManagerView View { get; }
    }
}
