using System;

namespace Allabex.Core.Views.UI.ReportManager
{
    /// <summary>
    /// The report manager's window: it shows a form per report task.
    /// </summary>
    public interface IReportManagerView
    {
        /// <summary>Closes the form of the task <paramref name="taskId"/>.</summary>
        void CloseForm(Guid taskId);
    }
}
