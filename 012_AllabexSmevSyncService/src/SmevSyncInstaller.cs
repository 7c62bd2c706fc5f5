/*
 * Tells installation tools how to register the executable as a Windows service. The service runs
 * under the LocalSystem account, must be started manually, and is named AllabexSmevSyncService.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Allabex.Smev.Sync.Service
{
    [RunInstaller(runInstaller: true)]
    public class SmevSyncInstaller : Installer
    {
        public SmevSyncInstaller()
        {
            #region serviceProcessInstaller

            var serviceProcessInstaller = new ServiceProcessInstaller();
            serviceProcessInstaller.Account = ServiceAccount.LocalSystem;

            #endregion

            #region serviceInstaller

            var serviceInstaller = new ServiceInstaller();
            serviceInstaller.StartType = ServiceStartMode.Manual;
            // Must equal the ServiceName set in the SmevSyncWindowsService constructor.
            serviceInstaller.ServiceName = "AllabexSmevSyncService";
            serviceInstaller.DisplayName = "Allabex Smev Sync Service";
            serviceInstaller.Description = "Сервис синхронизации со СМЭВ";

            #endregion

            Installers.Add(value: serviceProcessInstaller);
            Installers.Add(value: serviceInstaller);
        }
    }
}
