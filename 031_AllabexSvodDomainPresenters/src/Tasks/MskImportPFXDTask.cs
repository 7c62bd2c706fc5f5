/*
 * Registers a scheduled task with a ScheduledTrigger and SendProtocolSettings that runs the
 * inherited import in PFXDM mode for the month before a settings date.
 */
using Allabex.Core.DomainModels;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Svod.DomainModels.EOD;
using Allabex.Svod.DomainModels.Scheduler;
using Allabex.Svod.DomainObjects.ModelIdentifiers.EOD;
using Allabex.Svod.Utils.Settings.EOD;
using Allabex.Svod.Utils.Structures.Report.SavedForm;
using System;
using System.Threading.Tasks;

using TaskScheduler = System.Threading.Tasks.TaskScheduler;

namespace Allabex.Svod.DomainPresenters.Tasks
{
	#region Import ПФХД (месяц) (Импорт ПФХД (месяц))

	[TaskScheduler("Svod.MskImportPFXD.Auto", "Импорт ПФХД (месяц)", "Импорт ПФХД (месяц)",
		new Type[] {
			typeof(ScheduledTrigger)
		},
		typeof(SendProtocolSettings),
		true, null, false, false)]
	public class MskImportPFXDTask : MskSchedulerImportPFXDTask
	{
		public MskImportPFXDTask(SvodSchedulerTaskDeps<SendProtocolSettings> deps) :
			base(deps, MskImportMode.PFXDM)
		{}
		public override Period GetPeriod()
		{
			// When OnDate is unset the current time is used; AddMonths rolls over the year, so a
			// January date gives month 12 of the previous year.
			var onDate = TaskSettings.OnDate ?? DateTime.Now;
			onDate = onDate.AddMonths(-1);
			return new Period(4, onDate.Month, onDate.Year);
		}
	}
	#endregion
}
