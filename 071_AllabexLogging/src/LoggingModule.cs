/*
 * Registers the logging services with an Autofac container. The "Logging" section is bound to a
 * LoggingConfiguration instance and hooked into options change tracking; the extractor, the
 * aggregator and three keyed log providers are registered, plus a factory that picks a provider by
 * the key in its parameters. After the container is built, a callback has the extractor set up
 * neighbor provider parameters from the bound configuration.
 */
using Autofac;
using Allabex.Logging.Configurations;
using Allabex.Logging.Parsers;
using Allabex.Logging.Providers;
using Allabex.Logging.Providers.Configurators;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace Allabex.Logging;

public class LoggingModule(IConfiguration configuration) : Module {
    private readonly IConfiguration _configuration = configuration;

    protected override void Load(ContainerBuilder builder) {
        // The callback runs only once the container is built, so it can resolve the instance and
        // extractor registered below.
        builder.RegisterBuildCallback(BuildCallback);

        var section = _configuration.GetSection("Logging");
        // A missing or empty section makes Get return null, so a default configuration is
        // registered instead.
        var instance = section.Get<LoggingConfiguration>() ?? new LoggingConfiguration();
        builder.RegisterInstance(instance);

        builder.Register(_ => new ConfigurationChangeTokenSource<LoggingConfiguration>(Options.DefaultName, section))
            .As<IOptionsChangeTokenSource<LoggingConfiguration>>()
            .SingleInstance();

        builder.Register(_ => new NamedConfigureFromConfigurationOptions<LoggingConfiguration>(Options.DefaultName, section, _ => { }))
            .As<IConfigureOptions<LoggingConfiguration>>()
            .SingleInstance();

        builder.RegisterType<ConfigurationExtractor>()
            .AsSelf()
            .SingleInstance();

        // With no lifetime given, each resolve creates a new aggregator.
        builder.RegisterType<LogAggregator>()
            .AsSelf();

        builder.RegisterType<FileLogProvider>()
           .Keyed<ILogProvider>("FILE_LOG");

        builder.RegisterType<NeighborLogProvider>()
           .Keyed<ILogProvider>("NEIGHBOR_LOG");

        builder.RegisterType<SqLiteLogProvider>()
           .Keyed<ILogProvider>("SQLITE_LOG");

        // The factory resolves the provider whose registration key equals the parameters' Key (for
        // example "FILE_LOG") and passes the parameters as the "parameters" constructor argument;
        // an unregistered key makes ResolveKeyed throw.
        builder.Register<Func<IProviderParameters, ILogProvider>>(c => {
            // The context passed as c can't be used once this registration finishes resolving, so
            // the returned lambda captures a separately resolved context.
            var context = c.Resolve<IComponentContext>();
            return providerConfigurator => {
                var provider = context.ResolveKeyed<ILogProvider>(providerConfigurator.Key, new NamedParameter("parameters", providerConfigurator));
                return provider;
            };
        });
    }

    private void BuildCallback(ILifetimeScope container) {
        var loggingConfiguration = container.Resolve<LoggingConfiguration>();
        var extrator = container.Resolve<ConfigurationExtractor>();


        extrator.InitializeNeighborProvidersParameters(loggingConfiguration);
    }
}
