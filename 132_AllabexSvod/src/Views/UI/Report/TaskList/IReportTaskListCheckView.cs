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

        /// <summary>
        /// Asks the user to confirm the operation <paramref name="operationCode"/> on <paramref name="savedForms"/> with
        /// <paramref name="message"/>; confirmed, the view starts it again with <paramref name="additional"/>.
        /// </summary>
        void ConfirmOperation(string operationCode, string message, List<SavedFormOpenInfo> savedForms, SerializableDictionary<string> additional);
    }
}
