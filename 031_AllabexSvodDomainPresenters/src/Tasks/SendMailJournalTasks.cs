/*
 * Scheduled jobs that mail a journal of exported saved-form data. Three registered tasks differ
 * only in their scheduler key, their names and the integer mode they pass to a shared abstract
 * base. The base forwards that mode, with the task's DataSource, to
 * SavedFormExportKSP.SendMailJurnalAsync. Each task lists ScheduledTrigger as its trigger type and
 * RemoteMessagingSettings as its settings type.
 */
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Svod.DomainModels.Scheduler;

namespace Allabex.Svod.DomainPresenters.Tasks
{
	/// <summary>
	/// Отправка на почту журнала по созданным данным в ГКУ
	/// </summary>
	[TaskScheduler("Svod.ExportToGKU.Jurnal", "Передача на почту отчета по переданным данным в ГКУ", "Передача на почту отчета по переданным данным в ГКУ",
		new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings), true)]
	public class SendMailJournalGKUTask : SendMailJournalTask
	{
		// Passes mode 1 to the base. Each registered task uses its own mode value: 1, 2 or 4.
		public SendMailJournalGKUTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps, SavedFormExportKSP savedFormExportKsp)
			: base(deps, savedFormExportKsp, 1)
		{
		}
	}

	/// <summary>
	/// Отправка на почту журнала по созданным данным в КСП
	/// </summary>
	[TaskScheduler("Svod.ExportToKSP.Jurnal", "Передача на почту отчета по переданным данным в КСП", "Передача на почту отчета по переданным данным в КСП",
		new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings), true)]
	public class SendMailJournalKSPTask : SendMailJournalTask
	{
		// Identical to the other tasks except for mode 2 and its own scheduler key and names.
		public SendMailJournalKSPTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps, SavedFormExportKSP savedFormExportKsp)
			: base(deps, savedFormExportKsp, 2)
		{
		}
	}

	/// <summary>
	/// Отправка на почту журнала по созданным данным в АМ АСУ ГФ
	/// </summary>
	[TaskScheduler("Svod.ExportToAM.Jurnal", "Передача на почту отчета по переданным данным в АМ АСУ ГФ", "Передача на почту отчета по переданным данным в АМ АСУ ГФ",
		new[] { typeof(ScheduledTrigger) }, typeof(RemoteMessagingSettings), true)]
	public class SendMailJournalAMTask : SendMailJournalTask
	{
		// Identical to the other tasks except for mode 4 and its own scheduler key and names.
		public SendMailJournalAMTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps, SavedFormExportKSP savedFormExportKsp)
			: base(deps, savedFormExportKsp, 4)
		{
		}
	}

	/// <summary>
	/// Отправка на почту журнала по созданным данным
	/// </summary>
	public abstract class SendMailJournalTask : SvodSchedulerTask<RemoteMessagingSettings>
	{
		private readonly SavedFormExportKSP m_savedFormExportKsp;
		/// <summary>
		/// Set once per subclass at construction and never changed, so a given task instance always
		/// sends with the same mode.
		/// </summary>
		private readonly int m_mode;

		protected SendMailJournalTask(SvodSchedulerTaskDeps<RemoteMessagingSettings> deps, SavedFormExportKSP savedFormExportKsp, int mode)
			: base(deps)
		{
			m_savedFormExportKsp = savedFormExportKsp;
			m_mode = mode;
		}

		public override async Task ExecuteTaskAsync(CancellationToken cancellationToken)
		{
			// Only the data source and mode vary between runs; the two further arguments are
			// always null from these tasks.
			await m_savedFormExportKsp.SendMailJurnalAsync(DataSource, m_mode, null, null, cancellationToken).ConfigureAwait(false);
		}
	}
}
