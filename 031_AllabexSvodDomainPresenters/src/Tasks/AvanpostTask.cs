/*
 * Scheduled task that pushes role permission data to Avanpost through a RoleProvisioningModel. It
 * registers with a ScheduledTrigger and RemoteMessagingSettings. The injected model provider is
 * kept for the task's lifetime. Each run resolves a new model against the task's DataSource, loads
 * its settings, then sends the updated role permissions.
 */
namespace Allabex.Svod.DomainPresenters.Tasks
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Allabex.Core.DomainModels.Abstract;
    using Allabex.Core.DomainModels.TaskScheduler;
    using Allabex.Core.DomainModels.Triggers;
    using Allabex.Core.DomainObjects;
    using Allabex.Svod.DomainModels.Avanpost;
    using Allabex.Svod.DomainModels.Scheduler;

    /// <summary>
    /// Регламентное задание передачи данных прав ролей на Аванпост
    /// </summary>
    [TaskScheduler("Svod.AvanpostRoleProvisioning", "Передача данных прав ролей на Аванпост", "Передача данных прав ролей на Аванпост", new Type[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings))]
    public class AvanpostTask : SvodSchedulerTask<RemoteMessagingSettings>
    {
        #region ex-static Fields

        // Model provider passed to the constructor; it is assigned there and only read afterwards,
        // once per run.
        private ModelProvider<RoleProvisioningModel> m_roleProvisioningModelProvider;

        #endregion ex-static Fields

        #region Constructors

        /// <summary>
        /// Конструктор задания
        /// </summary>
        /// <param name="deps">Зависимости</param>
        /// <param name="roleProvisioningModelProvider">Ресолвер модели</param>
        public AvanpostTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps, ModelProvider<RoleProvisioningModel> roleProvisioningModelProvider)
            : base(deps)
        {
            this.m_roleProvisioningModelProvider = roleProvisioningModelProvider;
        }


        #endregion Constructors

        #region Methods

        /// <specdoc />
        public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
        {
            // Роли и назначения ролей
            var roleProvisioningModel = this.m_roleProvisioningModelProvider.ResolveModel(this.DataSource, null, null, cancellationToken);
            // Awaited before the send so the model's settings are loaded first. If reading throws,
            // the exception leaves the task and nothing is sent.
            await roleProvisioningModel.ReadSettingsAsync(cancellationToken).ConfigureAwait(false);
            // Runs only after the settings read has completed. This method writes nothing to
            // TaskState, so the run's result text and type are not set here.
            await roleProvisioningModel.SendUpdatedRolesPermissionsAsync(cancellationToken).ConfigureAwait(false);
        }

        #endregion Methods
    }
}
