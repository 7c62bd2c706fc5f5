using System.IO;
using Allabex.Reports.Client;
using Allabex.Webservice.Lib.Extensions;
using Allabex.WebNext.Reports.Configuration;
using Allabex.WebNext.Reports.Utils;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Allabex.WebNext.Reports
{
    /// <summary>
    /// Start of the reporting module in a host: its services, and the folder of hibernated
    /// documents when hibernation is on ("DX" section).
    /// </summary>
    public static class ReportStartup
    {
        /// <summary>
        /// The module's services and, when the "Print" section gives its address, the client of the
        /// print task service, which the module made without a flag (<see cref="WebReportsModule()"/>)
        /// then prints through.
        /// </summary>
        public static void ConfigureServices(IServiceCollection services, IConfiguration configuration)
        {
            services.AddReports(configuration);
            services.AddBackgroundTasksClient<PrintTasksClient>(configuration, "Print");
        }

        /// <summary>
        /// Makes the folder idle documents are hibernated to, when DX:EnableHibernation is set.
        /// </summary>
        public static void InitHibernation(IConfiguration configuration)
        {
            var dxSettings = configuration.GetSection("DX").Get<MKSSettings>();
            if (dxSettings != null && dxSettings.EnableHibernation == true)
                Directory.CreateDirectory(UtilsReport.GetMKSTempFolder());
        }
    }
}
