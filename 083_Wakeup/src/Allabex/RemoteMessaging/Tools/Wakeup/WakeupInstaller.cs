/*
 * Registers the service with Windows when the framework installer scans the assembly. The service
 * is started automatically and runs under the LocalSystem account.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Allabex.RemoteMessaging.Tools.Wakeup
{
    /// <summary>
    /// RunInstaller(true) is what lets ManagedInstallerClass.InstallHelper find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class WakeupInstaller : Installer
    {
        public WakeupInstaller()
        {
            // Service

            var serviceInstaller = new ServiceInstaller();
            serviceInstaller.StartType = ServiceStartMode.Automatic;
            // This must equal the ServiceName set in WakeupService, which uses the same constant.
            serviceInstaller.ServiceName = WakeupService.NAME;
            serviceInstaller.DisplayName = WakeupService.DISPLAY_NAME;
            serviceInstaller.Description = WakeupService.DESCRIPTION;

            // Service process

            var processInstaller = new ServiceProcessInstaller();
            processInstaller.Account = ServiceAccount.LocalSystem;

            // Собираем все вместе
            Installers.Add(serviceInstaller);
            Installers.Add(processInstaller);
        }
    }
}
