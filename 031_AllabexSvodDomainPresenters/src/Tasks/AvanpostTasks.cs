/*
 * Scheduled task that sends updated role permissions through RoleProvisioningModel. The
 * TaskScheduler attribute declares it with a scheduled trigger and RemoteMessagingSettings as its
 * settings type. The method checks the settings type, resolves the model, reads its settings, then
 * sends the changed permissions, and reports the outcome in a TaskState.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.Data;
using Allabex.Core.DomainModels.Abstract;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Avanpost;
using Allabex.Svod.DomainObjects.ModelIdentifiers.Avanpost;
using Allabex.Svod.Utils.Utils;
using Allabex.Core.Utils;
using Allabex.TasksProvider;
using Allabex.TasksProvider.Attributes;
using Allabex.TasksProvider.Enums;
using Allabex.TasksProvider.Interfaces;
using Allabex.Core.DomainModels.Triggers;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    /// <summary>
    /// Задачи Аванпоста
    /// </summary>
    public static class AvanpostTasks
    {
        /// <summary>
        /// Передача данных прав ролей на Аванпост.
        /// </summary>
        [TaskScheduler("Svod.AvanpostRoleProvisioning", "Передача данных прав ролей на Аванпост", "Передача данных прав ролей на Аванпост", new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
        public static async Task<TaskState> AvanpostRoleProvisioningAsync(DataSource dataSource, ICustomTaskSettings settings, CancellationToken cancellationToken = default)
        {
            TaskState taskState = new TaskState();

            // Null settings or settings of any other type end the task as Critical before any
            // model is resolved; past this type check the settings object is not read.
            if (!(settings is RemoteMessagingSettings))
            {
                taskState.ResultText = "Не определены параметры запуска задачи";
                taskState.ResultType = TaskResultType.Critical;
                return taskState;
            }

            // The model is resolved outside the try block, so a failure here reaches the caller
            // instead of being recorded in taskState.
            RoleProvisioningModel model = await SimpleModelProvider.ResolveModelAsync<RoleProvisioningModel>(dataSource, null, null, cancellationToken).ConfigureAwait(false);

            try
            {
                // Settings are read before permissions are sent; an exception from either step
                // skips TaskCompleted.
                await model.ReadSettingsAsync(cancellationToken).ConfigureAwait(false);
                await model.SendUpdatedRolesPermissionsAsync(cancellationToken).ConfigureAwait(false);

                TaskUtils.TaskCompleted(taskState);
            }
            catch (Exception ex)
            {
                // The failure is recorded through TaskUtils with the data source and exception,
                // and the same taskState is returned below.
                TaskUtils.TaskFailed(taskState, dataSource, ex);
            }

            return taskState;
        }
    }
}
