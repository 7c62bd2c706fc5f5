/*
 * Runs on an interval to check whether reports are waiting for signature and to ask the user about
 * them. If a DocumentsForSignModel whose entity ID is ID_REPORT_TASK_LIST_SIGN is already open,
 * the run ends at once. Otherwise a stored procedure returns a count, and only a non-zero count
 * leads to a Yes/Cancel prompt. Yes opens the signing list, and Cancel removes this job from the
 * scheduler. Every path that finishes normally marks the task state completed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.Storage;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Abstract;
using Allabex.Svod.DomainModels.Report.TaskList;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Abstract;
using Allabex.Svod.Utils.Utils;
using TaskScheduler = Allabex.Core.DomainModels.TaskScheduler.TaskScheduler;
using Allabex.TaskSchedulerService.Common;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskScheduler(
        "CheckDocumentsForSign",
        "Проверка наличия отчетов для подписания",
        "Проверка наличия отчетов для подписания",
        new[] { typeof(IntervalTrigger) },
        false)]
    public class CheckDocumentsForSignTask : SchedulerTask<TaskSchedulerServiceSettings>
    {
        private readonly LoadDataProxy m_loadDataProxy;
        private readonly TaskScheduler m_taskScheduler;

        public CheckDocumentsForSignTask(SchedulerTaskDeps<TaskSchedulerServiceSettings> deps,
            LoadDataProxy loadDataProxy,
            TaskScheduler taskScheduler) : base(deps)
        {
            m_loadDataProxy = loadDataProxy;
            m_taskScheduler = taskScheduler;
        }
        
        public override async Task RunAsync(CancellationToken cancellationToken)
        {
            // The key match ignores case, so an open model whose entity ID differs only in letter
            // case still counts as found and stops the check.
            var documentsModel = await ModelSeeker.FindModelAsync<DocumentsForSignModel>(key => string.Equals(key.EntityID.Value, "ID_REPORT_TASK_LIST_SIGN", StringComparison.InvariantCultureIgnoreCase), "ID_REPORT_TASK_LIST_SIGN", cancellationToken);
            if (documentsModel != null)
            {
                TaskSchedulerUtils.TaskCompleted(TaskState);
                return;
            }
            
            // tMode = 1 is the only integer parameter. The result is treated as one scalar count,
            // not as a list of documents.
            var identifier = new LoadDataIdentifier { EntityID = "CheckDocumentsForSignAsync", StoredProcedure = "dbo.rv_documents_for_sign_select",  
                StoredProcedureIntParams = new Utilities.Serialization.SerializableDictionary<string?, int?>() { {"tMode", 1} }};
           
            var data = await m_loadDataProxy.GetDataTableAsync(DataSource, identifier, cancellationToken);
            // The first value of the returned table is the number of forms waiting. For example, 0
            // ends the run with no prompt.
            int countSavedForms = DataSetUtils.GetValue<int>(data, 0);

            if (countSavedForms == 0)
            {
                TaskSchedulerUtils.TaskCompleted(TaskState);
                return;
            }
            
            var dialogResult = await ChooseBox.ShowAsync("Вам поступили отчеты для подписания. Перейти к подписанию отчетов?\r\n(При нажатии на кнопку \"Отмена\" данное сообщение не будет показываться до следующего запуска программы) ", String.Empty, ChooseBoxButtons.YesAndCancel, ChooseIcons.Info, cancellationToken);

            if (dialogResult == ChooseBoxDialogResult.Yes)
            {
                await NavigatorTasks.OpenDocumentsForSignAsync(DataSource, cancellationToken);
            }
            
            // The name removed here matches the first argument of the TaskScheduler attribute
            // above. This deletion is how Cancel keeps the prompt from recurring, as the message
            // text describes.
            if (dialogResult == ChooseBoxDialogResult.Cancel)
            {
                await TaskSchedulerUtils.DeleteTaskAsync(m_taskScheduler, "CheckDocumentsForSign", cancellationToken);
            }
            // This is reached after Yes, after Cancel, and after any other dialog result. Any
            // other result completes without navigating and without deleting the job.
            TaskSchedulerUtils.TaskCompleted(TaskState);
        }
    }
}
