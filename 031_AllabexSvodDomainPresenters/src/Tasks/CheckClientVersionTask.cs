/*
 * Warns the user at start-up when the running application version falls outside the range set by
 * the NEED_CLIENT_VERSION option. The option holds either a minimum version, or a minimum and a
 * maximum separated by a space. An empty or unparsable minimum disables the check. The task
 * returns at once when SvodApplication.BanNotUpdatedUsers is set. Any exception, including an
 * unparsable application version, is reported rather than rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Allabex.Core;
using Allabex.Core.DomainModels.TaskScheduler;
using Allabex.Core.DomainModels.Triggers;
using Allabex.Core.DomainObjects;
using Allabex.Core.Utils;
using Allabex.Svod.DomainModels.Options;
using Allabex.Svod.DomainPresenters.Tasks;
using Allabex.Svod.Utils;
using Allabex.Svod.Utils.Utils;
using Allabex.TaskSchedulerService.Common;

namespace Allabex.Svod.DomainPresenters.Tasks
{
    [TaskScheduler("CheckClientVersion", "Проверка версии клиента", "Проверка версии клиента",
        new[] { typeof(StartTrigger) }, null, false, null, false, true)]
    public class CheckClientVersionTask : SchedulerTask<TaskSchedulerServiceSettings>
    {
        private OptionsLoader optionsLoader;
        private IAppEnvironment appEnvironment;
        
        public CheckClientVersionTask(SchedulerTaskDeps<TaskSchedulerServiceSettings> deps, OptionsLoader optionsLoader, IAppEnvironment appEnvironment)
            : base(deps)
        {
            this.optionsLoader = optionsLoader;
            this.appEnvironment = appEnvironment;
        }

        public override async Task RunAsync(CancellationToken cancellationToken)
        {
            if (SvodApplication.BanNotUpdatedUsers)
                return;

            try
            {
                var svodOptions = await optionsLoader.GetOptionsAsync(DataSource, "NEED_CLIENT_VERSION");
                var versionStr = svodOptions.GetString("NEED_CLIENT_VERSION", "");
                Version minimalVersion = null;
                Version maxVersion = null;
                // Version.Parse throws on a malformed string, which lands in the catch below and
                // ends the check.
                Version appVersion = Version.Parse(appEnvironment.ApplicationVersion);

                if (!string.IsNullOrEmpty(versionStr))
                {
                    // Only the first two space-separated parts are read; if either fails to parse,
                    // TryParse sets that bound to null, so "1.0 x" gives a minimum with no
                    // maximum.
                    if (versionStr.Contains(' '))
                    {
                        Version.TryParse(versionStr.Split(' ')[0], out minimalVersion);
                        Version.TryParse(versionStr.Split(' ')[1], out maxVersion);
                    }
                    else
                    {
                        Version.TryParse(versionStr, out minimalVersion);
                    }
                }
                
                string forceStr = null;

                // A maximum alone is ignored: neither bound is checked unless the minimum parsed.
                if (minimalVersion != null)
                {
                    if (appVersion < minimalVersion)
                    {
                        forceStr = $"Версия комплекса меньше минимальной: {minimalVersion}";
                    }
                    else if (maxVersion != null && appVersion > new Version(maxVersion.Major, maxVersion.Minor, Math.Max(maxVersion.Build, 0), Math.Max(maxVersion.Revision, 0)))
                    {
                        forceStr = $"Версия комплекса должна быть в диапазоне от {minimalVersion} до {maxVersion}";
                    }
                }
                
                if (!string.IsNullOrEmpty(forceStr))
                {
                    // A single OK warning box is shown; the task takes no further action after it.
                    await ChooseBox.ShowAsync(forceStr, "Внимание", ChooseBoxButtons.OK, ChooseIcons.Warning);
                }
            }
            catch (Exception eRRor)
            {
                ExceptionUtils.SaveAndShowError(eRRor.Message, eRRor);
            }
        }
    }
}
