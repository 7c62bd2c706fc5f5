#region

using System.ServiceProcess;
using Allabex.Smev.Sync.Service.Services.MsuService;

#endregion

namespace Allabex.Smev.Sync.Service
{
    /// <summary>
    ///    Главный класс входа в программу
    /// </summary>
    internal static class Program
    {
        #region Методы

        /// <summary>
        ///     Главная точка входа для приложения 
        /// </summary>
        private static void Main()
        {
            // Run blocks until the service control manager has stopped every listed service, so
            // code placed after it does not run while the service is running.
            ServiceBase.Run(new ServiceBase[] 
            {
                new SmevSyncWindowsService() 
            });
        }

        #endregion
    }
}
