using System;
using System.ServiceProcess;

namespace Allabex.WCF.UploadService.Host
{
    /// <summary>
    /// Runs the WCF upload service as a service (under Mono's mono-service), its endpoints and settings
    /// (UploadServiceSettings) read from this program's configuration file.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            ServiceBase.Run(new UploadServiceHost());
        }
    }

    /// <summary>
    /// Starts the server of the upload service with the service and stops it with the service; the service's errors go
    /// to the error output.
    /// </summary>
    public class UploadServiceHost : ServiceBase
    {
        private readonly UploadServiceServer server = new UploadServiceServer();

        public UploadServiceHost()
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
