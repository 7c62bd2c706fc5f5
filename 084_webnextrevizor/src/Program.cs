/*
 * Builds and runs the web host. It sets up the application context, licensing, paths, logging and
 * services on the builder, then adds Autofac registrations through a container callback that runs
 * inside builder.Build(). The pipeline and authentication are attached to the built app before Run
 * blocks until shutdown. Main turns the outcome into the process exit code and flushes the Serilog
 * logger on every path. ProjectModuleRegistrations adds the project's types and the attachments
 * file loader, then calls ConfigureStorages to pick the session and data storages from the
 * SessionStorage setting.
 */
using System;
using System.Linq;
using Autofac;
using Allabex.CacheManagerProvider;
using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Data.Client;
using Allabex.Core.MvpRegistrations;
using Allabex.Core.DomainControllers.Abstract.Presenters;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;
using Allabex.DbClient;
using Allabex.Meta.DomainControllers.Models;
using Allabex.Meta.DomainModels;
using Allabex.Revizor.DomainModels.Storage;
using Allabex.Revizor.Misc;
using Allabex.Revizor.WebLight_core.Models;
using Allabex.Revizor.WebLight_core.Models.Cache;
using Allabex.Revizor.WebLight_core.Services;
using Allabex.Scim.Services;
using Allabex.IdentityModel;
using Allabex.Images.FileLoader;
using Allabex.Images.FileLoader.Grpc;
using Allabex.Services.Common.SslPolicy;
using Allabex.StorageService.Client;
using Allabex.StorageService.Client.ClientFactory;
using Allabex.Security.Signing;
using Allabex.WebNext.Reports;
using Allabex.WebNext.Reports.Services;
using Allabex.WebNext.Core;
using Allabex.WebNext.Core.Extensions;
using Allabex.WebNext.Core.WebStartup;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Allabex.EOD.Autofac;
using Allabex.WebNext.EOD;
using Allabex.WebNext.EOD.Modules;
using Allabex.WebNext.Crypto.WebSigner;
using Allabex.Core.Views.Abstract.ViewContext;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;

namespace webnext_revizor
{
    public abstract partial class Program
    {
        public static int Main(string[] args)
        {
            var builder = HostBuilderCore.CreateBuilderCore(args);

            var configuration = builder.Configuration;
            var appContext = new RWebApplicationContext() { ProjectNumber = ProjectNumbers.Revizor, VersionFileName = "Allabex.Revizor.DomainObjects.dll" };
            // The conditional binds looser than ||, so licensing is Activation | Localhost in any
            // non-debug build, and in a debug build only when SystemSettings:UseLicensing is true;
            // otherwise it is None.
            appContext.LicensingMode = !AppStatus.IsDebug() || configuration.GetSection("SystemSettings").GetValue<bool>("UseLicensing", false) ? LicensingMode.Activation | LicensingMode.Localhost : LicensingMode.None;
            // The context is published as WebApplicationContext.Current before
            // StaticInitializerCore.Init and everything after it runs.
            WebApplicationContext.Current = appContext;
            StaticInitializerCore.Init(configuration);

            var host = builder.Host;
            // Runs before RepGenRoot below is combined from PathProvider.ApplicationDataPath.
            new PathConfigInitializerCore<RevizorConfigSection>(builder).Init(args);
            // The modules written on the web core build their reports in the host's data folder too.
            Allabex.Core.WebNext.Models.PathProvider.RepGenRoot = System.IO.Path.Combine(PathProvider.ApplicationDataPath, "RepGen");
            new HostBuilderLogger(host).Init();

            var services = builder.Services;
            new HostServiceInitializerCore(services).Init();
            var settings = RevizorAppSettings.Create(configuration);
            // Registered as one instance, so every consumer shares the settings object read here.
            services.AddSingleton(settings);
            var serviceProvider = new ServiceProviderInitializerCore(configuration, services);
            serviceProvider.ConfigureServices();
            // Added after the core service setup; with Microsoft DI, a later registration of the
            // same service type is the one a single resolve returns.
            services.AddSingleton<IGroupsService, GroupsService>();
            services.AddSingleton<IUsersService, UsersService>();
            ReportStartup.ConfigureServices(services, configuration);
            services.AddEod(configuration);
            services.ConfigureStorageServiceClient();
            ReportStartup.InitHibernation(builder.Configuration);

            // The callback runs inside builder.Build(), after all the services calls above. Core
            // modules are registered first, so for Autofac the project's later registrations of
            // the same service win default resolution.
            builder.Host.ConfigureContainer<ContainerBuilder>(containerBuilder =>
            {
                new ModuleRegistrationsCore(configuration, containerBuilder).Init();
                ProjectModuleRegistrations(containerBuilder, configuration);
            });

            var openId = new OpenIdInitializer(configuration);
            // Registers the authentication services here; the matching middleware is added by
            // TryAddAuth only after WebAppBuilder has set up the app's pipeline.
            openId.AddAuthenticationAndAuthorization(services);

            Microsoft.Extensions.Logging.ILogger logger = null;
            try
            {
                // A configuration error while the container is built is a start failure too.
                var app = builder.Build();
                app.InitPathBase(configuration);
                new WebAppBuilder(app, configuration).Init();
                openId.TryAddAuth(app);

                // Stays null if no ILoggerFactory is registered; the catch below then falls back
                // to the static Serilog logger.
                logger = app.Services.GetService<ILoggerFactory>()?.CreateLogger("RootLogger");

                logger?.LogInformation($" *** Starting web host {DateTime.Now:dd.MM.yyyy hh:mm:ss t z} *** ");
                // A failed background service stops the host without Run throwing (BackgroundServiceExceptionBehavior.StopHost).
                var backgroundServices = app.Services.GetServices<IHostedService>().OfType<BackgroundService>().ToList();
                // Blocks until the host shuts down.
                app.Run();
                // The process exit code is 0 when the host stops normally and 1 when the build or Run throws or a background service failed.
                return backgroundServices.Any(service => service.ExecuteTask is { IsFaulted: true }) ? 1 : 0;
            }
            catch (Exception ex)
            {
                // Before the host is built there is no logger yet: the console logger of HostBuilderLogger takes it.
                if (logger == null) Log.Fatal(ex, "Host terminated unexpectedly");
                logger?.LogCritical(ex, "Host terminated unexpectedly");
                return 1;
            }
            finally
            {
                // Runs after either return, so buffered Serilog events are written even when start
                // fails.
                Log.CloseAndFlush();
            }
        }

        /// <summary>
        /// Runs inside the container callback. Several services here are singletons, and a service
        /// type registered again later in this method becomes the default for that service.
        /// </summary>
        private static void ProjectModuleRegistrations(ContainerBuilder builder, IConfiguration configuration)
        {
            builder.RegisterType<CryptoProDssService>().AsSelf().SingleInstance();
            builder.RegisterModule<EodModule>();
            builder.RegisterModule(new WebEodModule());
            builder.RegisterModule<WebReportsModule>();

            builder.RegisterType<RRichEditBuilder>().As<IRichEditBuilder>();
            builder.RegisterType<RSpreadsheetBuilder>().As<ISpreadsheetBuilder>();
            builder.RegisterType<RevizorWebPropertiesHandler>().As<IPropertiesHandler>();
            builder.RegisterType<ViewContextFactory>().As<IViewContextFactory>();

            builder.RegisterType<WebPresenterOpener>().As<IPresenterOpener>();
            builder.RegisterType<WebPresenterExtender>().As<IPresenterExtender>();
            builder.RegisterType<FakePresenterProvider>().As<IPresenterProvider>();

            builder.RegisterType<DocumentEditSchemaModelExtender>().As<IDocumentEditSchemaModelExtender>();

            builder.RegisterModule(new MvpLayerModule(configuration));
            builder.RegisterModule(new Allabex.Reports.ModelRegistrations.ReportUtilsModelModule());
            builder.RegisterModule(new EodModule());
            // Autofac calls BuildCallback once the container has been built.
            builder.RegisterBuildCallback(BuildCallback);

            builder.RegisterType<CryptoProDssService>().As<ICryptoService>().SingleInstance();
            builder.RegisterType<SignDataProviderCore>().As<ISignDataProvider>();
            // The web core's list engine, which the modules' print providers (tree and list printing) and
            // list operations open their lists with: the lists of this host are kept in the core's list cache.
            builder.RegisterGeneric(typeof(ListCacheListProvider<,,>)).As(typeof(Allabex.Core.WebNext.Models.List.ListProvider<,,>));
            // The users' tree of the core's UsersGroups and UsersTreeList (no adapter, so not made unregistered).
            builder.RegisterType<Allabex.Core.DomainObjects.Adapters.UsersGroupsTreeAdapter>().AsSelf();
            // 050's cleaner of the list cache, on the schedule of the section "ListCache" (Interval, DailyAtHourAndMinute), with the scheduler it asks for.
            builder.RegisterType<Allabex.WebNext.istCache.Services.ListCacheCleaner>().As<IHostedService>().SingleInstance();
            builder.RegisterType<Allabex.WorkScheduler.DailySchedulerService>().As<Allabex.WorkScheduler.ISchedulerService>();
            // The attachments storage of the session, of the kind the section "ImagesSettings" is for: the
            // gRPC file storage for gRPC settings (with the AccessToken of its calls), else the upload
            // service; the web core's images list provider initializes it from the section (045's images
            // module registers the upload service's loader for the databases whose IMAGES settings name Service).
            builder.Register(c =>
                {
                    // The c passed in is valid only during this activation, so a separate
                    // IComponentContext is resolved for the loader delegate, which may run later.
                    var context = c.Resolve<IComponentContext>();
                    var section = configuration.GetSection("ImagesSettings");
                    // An empty or missing AccessToken picks the plain settings, with a default
                    // object when the section is absent; any token picks the gRPC settings. The
                    // result is cached per lifetime scope, so each scope reads the section once.
                    var imagesSettings = string.IsNullOrEmpty(section["AccessToken"])
                        ? section.Get<Allabex.Images.FileLoader.Settings.ImagesSettings>() ?? new Allabex.Images.FileLoader.Settings.ImagesSettings()
                        : section.Get<Allabex.Images.FileLoader.Settings.GrpcStorageImagesSettings>();
                    // The gRPC loader is listed before the keyed Service loader.
                    // IDelegationTokenGenerator is optional and is passed as null when it is not
                    // registered. Nothing in the array is resolved until FileLoaderProvider calls
                    // the delegate.
                    return new FileLoaderProvider(() => new IFileLoader[]
                    {
                        new FileLoaderGrpc(context.Resolve<StorageGrpcClientFactory>(), context.Resolve<FileStorageClient>(),
                            context.ResolveOptional<IDelegationTokenGenerator>(), context.Resolve<IServerCertificateValidator>(), context.Resolve<ILoggerFactory>()),
                        context.ResolveKeyed<IFileLoader>(StorageTypes.Service)
                    }).ResolveFileLoader(imagesSettings);
                })
                .As<IFileLoader>().InstancePerLifetimeScope();

            ConfigureStorages(builder);
        }

        private static void ConfigureStorages(ContainerBuilder builder)
        {
            // Whitespace is removed first, so " nosql , sql " becomes "nosql,sql".
            var configStorageList =
                            System.Text.RegularExpressions.Regex.Replace(CustomSettings<SystemSettings, PlatformConfigSection>.Config.SessionStorage, @"\s+", string.Empty);
            // Duplicates are dropped ignoring case, but the switch compares exactly. Only
            // lowercase "nosql" and "sql" do anything; other entries, empty ones included, are
            // skipped.
            var tempName = configStorageList.Split(',').Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            var registeredCached = false;
            var dataCached = false;
            // Only a NoSql files storage ends the loop. For "nosql,sql" with a non-memory NoSql
            // cache, the NoSql storage is registered and the loop breaks; with a memory cache,
            // SQLite is registered instead. For "sql,nosql" both can be registered, and the later
            // NoSql one wins. If nothing matches, no IFilesSessionStorage is registered here.
            foreach (var name in tempName)
            {
                switch (name)
                {
                    case "nosql":
                        var ncConfig = NoSqlCacheConfiguration.Parse(CustomSettings<SystemSettings, PlatformConfigSection>.Config.NoSqlCache);
                        if (ncConfig.CacheType == NoSqlCacheType.Memory)
                        {
                            // continue also skips the registeredCached check below, so the next
                            // listed name is tried.
                            continue;
                        }

                        registeredCached = true;
                        builder.RegisterType<NoSqlFilesSessionStorage>().As<IFilesSessionStorage>().SingleInstance();
                        // The data storages move to NoSql only when the config is a
                        // RevizorConfigSection with UseNoSqlDataCache set.
                        if (CustomSettings<SystemSettings, PlatformConfigSection>.Config is RevizorConfigSection revSettings
                            && revSettings.UseNoSqlDataCache)
                        {
                            dataCached = true;
                            builder.RegisterType<NoSqlCommonDataStorage>().As<ICommonDataStorage>().SingleInstance();
                            builder.RegisterType<NoSqlListDataStorage>().As<IListDataStorage>().SingleInstance();
                            builder.RegisterType<NoSqlUpdDataStorage>().As<IUpdDataStorage>().SingleInstance();
                        }
                        break;
                    case "sql":
                        var cnString = Allabex.Core.Data.Client.DataProvider.ExtractValues(CustomSettings<SystemSettings, PlatformConfigSection>.Config.SqlCache);
                        // A missing or empty connection string skips SQLite and moves on to the
                        // next name.
                        if (cnString == null || string.IsNullOrEmpty(cnString.ConnectionString))
                        {
                            continue;
                        }

                        builder.RegisterType<SqliteFilesSessionStorage>().As<IFilesSessionStorage>().SingleInstance();
                        break;
                }

                if (registeredCached)
                    break;
            }

            // Without the NoSql data cache, all three data storages fall back to in-memory
            // singletons, whichever files storage was picked.
            if (!dataCached)
            {
                builder.RegisterType<MemoryCommonDataStorage>().As<ICommonDataStorage>().SingleInstance();
                builder.RegisterType<MemoryListDataStorage>().As<IListDataStorage>().SingleInstance();
                builder.RegisterType<MemoryUpdDataStorage>().As<IUpdDataStorage>().SingleInstance();
            }
        }
    }
}
