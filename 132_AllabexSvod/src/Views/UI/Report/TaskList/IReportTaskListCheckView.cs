using System.Collections.Generic;
using Allabex.Core.Collections;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using Allabex.Svod.Views.UI.Abstract;

namespace Allabex.Svod.Views.UI.Report.TaskList
{
    /// <summary>
    /// View of the report task list check screen: the events its presenter handles and what the presenter shows on it.
    /// </summary>
    public interface IReportTaskListCheckView : IReportTaskListView, IDataActualizationView
    {
        void AfterBackgroundOperation(SavedFormsOperationEventArgs args);
        void BindData();
        object UnBindData();
    }
}
