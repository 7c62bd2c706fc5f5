using System;
using System.ServiceProcess;

namespace Allabex.WCF.UpdateService.Host
{
    /// <summary>
    /// Runs the WCF update service as a service (under Mono's mono-service), its endpoints and settings
    /// (UpdateServiceSettings) read from this program's configuration file.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            ServiceBase.Run(new UpdateServiceHost());
        }
    }

    /// <summary>
    /// Starts the server of the update service with the service and stops it with the service; the service's errors go
    /// to the error output.
    /// </summary>
    public class UpdateServiceHost : ServiceBase
    {
        private readonly UpdateServiceServer server = new UpdateServiceServer();

        public UpdateServiceHost()
        {
            ServiceName = server.Brief;
            CanStop = true;
            server.Error += (sender, args) => Console.Error.WriteLine(args);
        }

        protected override void OnStart(string[] args)
        {
            server.Start();
        }

        protected override void OnStop()
        {
            server.Stop();
        }
    }
}
