/*
 * Entry point that hands one SmevService instance to the Windows service control manager.
 */
using System.ServiceProcess;
using Allabex.SMEV.Service.Services.SmevService;

namespace Allabex.SMEV.Service
{
    internal static class Program
    {
        private static void Main()
        {
            var servicesToRun = new ServiceBase[] { new SmevService() };
            ServiceBase.Run(servicesToRun);
        }
    }
}
