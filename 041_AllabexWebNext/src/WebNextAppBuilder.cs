/*
 * Extends the base web app builder with this application's own registrations, in two steps.
 * ConfigureServices adds feature services and HTTP clients to the service collection, and
 * ConfigureContainer then registers Autofac modules and types. The two steps share one field:
 * ConfigureServices records whether the print background-tasks client was added, and
 * ConfigureContainer passes that flag to the reports module, so ConfigureServices must run first.
 */
using Autofac;
using Allabex.Authorization.Policies;
using Allabex.Core.Obsolete;
using Allabex.Core.WebNext;
using Allabex.Core.WebNext.AutofacModules;
using Allabex.GarKs.Connector.Extender;
using Allabex.Reports.Client;
using Allabex.Scim.Connector.Authorization;
using Allabex.Scim.Service.Autofac;
using Allabex.Security.Signing;
using Allabex.Webservice.Lib.Extensions;
using Allabex.WebNext.Bugzilla;
using Allabex.WebNext.ChatbotCore;
using Allabex.WebNext.Crypto.WebSigner;
using Allabex.WebNext.EOD;
using Allabex.WebNext.EOD.Modules;
using Allabex.WebNext.FileArchive;
using Allabex.WebNext.Reports;
using Allabex.WebNext.TaskScheduler;
using Allabex.Webservice.Client.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Allabex.WebNext;

public class WebNextAppBuilder : WebAppBuilder
{
    /// <summary>
    /// False until ConfigureServices sets it.
    /// </summary>
    bool m_isBackgroundTasksServiceEnabled;

    protected override void ConfigureServices(IServiceCollection services, ConfigurationManager configuration)
    {
        base.ConfigureServices(services, configuration);

        services.AddReports(configuration);
        services.AddTaskScheduler(configuration);
        services.AddBugzilla(configuration);
        services.AddEod(configuration);
        services.AddChatbot(configuration);

        services.AddHttpGarKsServiceClient(configuration);
        services.AddHttpGarServiceClient(configuration);

        // The returned flag is kept so that ConfigureContainer can tell the reports module whether
        // the print tasks client was added.
        m_isBackgroundTasksServiceEnabled = services.AddBackgroundTasksClient<PrintTasksClient>(configuration, "Print");
    }

    protected override void ConfigureContainer(HostBuilderContext context, ContainerBuilder builder)
    {
        base.ConfigureContainer(context, builder);

        builder.RegisterModule(new ScimServiceModule(context.Configuration));
        builder.RegisterModule(new JwtGeneratorsModule(context.Configuration));
        builder.RegisterModule<DocumentProviderModule>();

        builder.RegisterModule(new WebEodModule(AppEnvironment));
        // If ConfigureServices has not run yet, this gets false.
        builder.RegisterModule(new WebReportsModule(m_isBackgroundTasksServiceEnabled));
        builder.RegisterModule<FileArchiveModule>();
        // A single shared instance is used for the container's whole lifetime.
        builder.RegisterType<CryptoProDssService>().AsSelf().SingleInstance();
        // With no lifetime given, Autofac creates a new instance on each resolve.
        builder.RegisterType<SignDataProviderCore>().As<ISignDataProvider>();
        builder.RegisterType<Allabex.Core.DomainObjects.Adapters.SignAdapter>();

        builder.RegisterType<AuthorizationServiceClient>().As<IAuthorizationServiceClient>().SingleInstance();
        // Keyed registration makes this policy resolvable only by the "scim" key, not as the
        // default IAuthorizationPolicy.
        builder.RegisterType<ScimScopeAuthorizationPolicy>().Keyed<IAuthorizationPolicy>("scim");
    }
}
