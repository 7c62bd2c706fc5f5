using Allabex.Budget.DomainObjects;
using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Views
{
    /// <summary>
    /// Settings of the documents monitor task (TaskSettingsViewState with DocumentsMonitorTaskSettings).
    /// </summary>
    public interface IDocumentsMonitorTaskView : IBaseView
    {
        /// <summary>Takes the documents chosen for the monitor.</summary>
        void SetTaskParams(DocumentsMonitorTaskSettings documentsMonitorTaskSettings);
    }
}
