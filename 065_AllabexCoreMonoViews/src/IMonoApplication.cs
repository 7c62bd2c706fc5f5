/*
 * Application self-update contract: it holds the update log file name and the update component,
 * and starts an update either in the foreground with a restore-mode flag or in the background.
 */
using Allabex.ApplicationUpdate.Mono.Components.AppUpdate;
using Allabex.ApplicationUpdate.Mono.Components;

namespace Allabex.Core.MonoViews
{
	/// <summary>
	/// Представляет обобщенный интерфейс моно-приложения
	/// </summary>
	public interface IMonoApplication
	{
		string AppUpdateLogFileName { get; set; }
		AppUpdate AppUpdate { get; }
		void ApplicationUpdate(bool restoreUpdateMode);
		void BackgroundApplicationUpdate();
	}
}
