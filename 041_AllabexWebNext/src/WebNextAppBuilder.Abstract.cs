/*
 * Extends the shared web application setup with this product's feature modules. After the base
 * service registrations, each module adds its own services from the same configuration, and the
 * builder keeps the result of registering the print background-tasks client as a flag.
 */
using Autofac;
using Autofac.Core;
using Allabex.Core.WebNext;
using Allabex.WebNext.Reports;
using Allabex.WebNext.TaskScheduler;
using Allabex.WebNext.Bugzilla;
using Allabex.WebNext.EOD;
using Allabex.WebNext.ChatbotCore;
using Allabex.WebNext.DocumentValidation;
using Allabex.Scim.Connector.Extensions;
using Allabex.GarKs.Connector.Extender;
using Allabex.Core.Addins.Egrul;
using Allabex.Webservice.Lib.Extensions;

namespace Allabex.WebNext;

public abstract class WebNextAppBuilder : WebAppBuilder
{
    protected override void ConfigureServices(Microsoft.Extensions.DependencyInjection.IServiceCollection services, Microsoft.Extensions.Configuration.ConfigurationManager configuration)
    {
        // Base registrations run first, so the module calls below are added on top of them.
        base.ConfigureServices(services, configuration);

        services.AddReports(configuration);
        services.AddTaskScheduler(configuration);
        services.AddBugzilla(configuration);
        services.AddEod(configuration);
        services.AddChatbot(configuration);
        services.AddDocumentValidation(configuration);
        services.AddScimConnector(configuration);
        services.AddHttpGarKsServiceClient(configuration);
        services.AddHttpGarServiceClient(configuration);
        // This is the only module registration here that is not given the configuration.
        services.AddEgrul();

        // The inherited field stores the boolean returned when the print tasks client is
        // registered under the "Print" name.
        m_isBackgroundTasksServiceEnabled = services.AddBackgroundTasksClient<Allabex.Reports.Client.PrintTasksClient>(configuration, "Print");
    }
}
