/*
 * Registers the web application's core services, providers and Autofac modules on a shared
 * ContainerBuilder. The constructor keeps the configuration and builder, and Init runs the virtual
 * Register, which adds single types, configured modules and the output of three static helpers for
 * archivers, the outgoing proxy and startup notifications. The helpers take any builder, so other
 * startup code can call them on their own. Registrations marked PreserveExistingDefaults leave an
 * earlier registration of the same service as the default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Allabex.WebNext.Core.List;
using Allabex.Core.ModelRegistrations;
using Allabex.Core.Notifications;
using Allabex.ErrorManager.Client;
using Allabex.IdentityModel;
using Allabex.IdentityModel.Extensions;
using Allabex.Json;
using Allabex.Webservice.Client;
using Allabex.Webservice.Lib.AutofacModules;
using Allabex.WebNext.Core.Managers;
using Allabex.WebNext.Core.Models.Documents;
using Allabex.WebNext.Core.Models.Providers.ImageListProviders;
using Allabex.WebNext.Core.Models.Providers.MailProviders;
using Allabex.WebNext.Core.ServiceModuleRegistration;
using Allabex.WebNext.Core.Services;
using Allabex.WebNext.Core.Services.CaptchaGenerator;
using Allabex.WebNext.Core.Services.FileServices;
using Allabex.WebNext.Core.Services.SearchQuery;
using Allabex.WebNext.Core.Services.StampGenerator;
using Allabex.WebNext.Core.ServicesLong;
using Allabex.WebNext.Core.Telemetry;
using Allabex.WebNext.Core.FileServiceds;
using Allabex.WebNext.Core.Controllers;
using Allabex.WebNext.Core.BPMN;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Allabex.WebNext.Core.Models.Providers.SearchProviders;
using Allabex.WebNext.Core.Models.Login;

namespace Allabex.WebNext.Core.WebStartup
{
    /// <summary>
    /// Collects the core registrations; a derived class can override Register to add or change
    /// them.
    /// </summary>
    public class ModuleRegistrationsCore
    {
        /// <summary>
        /// Passed to the modules that read settings (ModelModule, WebAppModule and others).
        /// </summary>
        protected readonly IConfiguration m_configuration;
        /// <summary>
        /// Receives every registration; it must not yet be built, or the registrations will not
        /// reach the container.
        /// </summary>
        protected readonly ContainerBuilder m_containerBuilder;

        public ModuleRegistrationsCore(IConfiguration configuration, ContainerBuilder containerBuilder)
        {
            m_configuration = configuration;
            m_containerBuilder = containerBuilder;
        }

        /// <summary>
        /// Call once, before the builder is built; calling again would add every registration a
        /// second time.
        /// </summary>
        public void Init()
        {
            Register();
        }

        /// <summary>
        /// An override that still wants these registrations must call the base method.
        /// </summary>
        protected virtual void Register()
        {
            // With PreserveExistingDefaults, an IPdfService registered earlier stays the one
            // resolved by default, and PdfService is only reachable through
            // IEnumerable<IPdfService>.
            m_containerBuilder.RegisterType<PdfService>().As<IPdfService>().SingleInstance().PreserveExistingDefaults();
            m_containerBuilder.RegisterType<DefaultStampGenerator>().As<IStampGenerator>().SingleInstance().PreserveExistingDefaults();
            m_containerBuilder.RegisterType<DefaultCaptchaGenerator>().As<ICaptchaGenerator>().SingleInstance().PreserveExistingDefaults();
            // One instance per lifetime scope, so consumers in the same scope share it.
            m_containerBuilder.RegisterType<BusinessPeriodProvider>().AsSelf().InstancePerLifetimeScope();
            // One shared instance serves both ILoginManager and LoginManager. Without
            // PreserveExistingDefaults, this registration replaces any earlier default.
            m_containerBuilder.RegisterType<LoginManager>().As<ILoginManager>().AsSelf().SingleInstance();

            // Типо-независимый список
            m_containerBuilder.RegisterGeneric(typeof(ListProvider<,,>)).AsSelf().InstancePerLifetimeScope();

            // Провайдеры.
            m_containerBuilder.RegisterType<MailProvider>().As<IMailProvider>().InstancePerLifetimeScope();
            // Lifetime-scoped like the other providers here, so one instance per scope.
            m_containerBuilder.RegisterType<MaketSearchProvider>().As<IMaketSearchProvider>().InstancePerLifetimeScope();
            m_containerBuilder.RegisterType<ImagesLoaderProvider>().AsSelf().InstancePerLifetimeScope();
            // Archivers and the proxy go through the public static helpers so other builders can
            // register them the same way.
            RegisterArchivers(m_containerBuilder);
            RegisterProxyProvider(m_containerBuilder);

            m_containerBuilder.RegisterModule(new AuthProviderModule());
            m_containerBuilder.RegisterModule(new ImagesProviderModule());
            m_containerBuilder.RegisterModule(new UserProviderModule());

            // These modules read their settings from the stored configuration.
            m_containerBuilder.RegisterModule(new ModelModule(m_configuration));
            m_containerBuilder.RegisterModule(new WebAppModule(m_configuration));
            m_containerBuilder.RegisterModule(new TelemetryModule(m_configuration));
            m_containerBuilder.RegisterModule(new SessionStorageModule(m_configuration));
            m_containerBuilder.RegisterModule(new WebNextCoreModule());
            m_containerBuilder.RegisterModule(new ListStorageModule(m_configuration));
            m_containerBuilder.RegisterModule(new SchemaProviderModule());
            m_containerBuilder.RegisterModule(new DocumentProviderModule());

            // A single runner shared by the whole container.
            m_containerBuilder.RegisterType<LongTaskRunner>().As<ILongTaskRunner>().SingleInstance();
            // No lifetime is given, so each resolve creates a new FileService.
            m_containerBuilder.RegisterType<FileService>().As<IFileService>();
            m_containerBuilder.RegisterType<BPMNExportTaskModel>().AsSelf();
            m_containerBuilder.RegisterType<BPMNImportTaskModel>().AsSelf();
            m_containerBuilder.RegisterType<AsyncRunner>().As<IAsyncRunner>();
            // The check of conditions (Any/CheckConditionEx).
            m_containerBuilder.RegisterType<Allabex.Core.DomainModels.Utils.LogicalAnalyzer>().AsSelf();
            // The factory is a singleton, shared by every scope.
            m_containerBuilder.RegisterType<ScopedSqlTraceModelFactory>().As<IScopedSqlTraceModelFactory>().SingleInstance();
            // The sign-in at ESIA (EsiaController) and the authorization service's client (AdminUserList/ImportUsers).
            m_containerBuilder.RegisterType<EsiaService>().AsSelf().SingleInstance();
            // Kept behind any earlier IAuthorizationServiceClient registration, as with PdfService
            // above.
            m_containerBuilder.RegisterType<Allabex.Webservice.Client.Authorization.AuthorizationServiceClient>()
                .As<Allabex.Webservice.Client.Authorization.IAuthorizationServiceClient>().SingleInstance().PreserveExistingDefaults();
            // The application service's client (the certificates administration registers certificates at the authorization service).
            m_containerBuilder.RegisterType<Allabex.Webservice.Client.ServiceHelper>().AsSelf().PreserveExistingDefaults();
            // Adds the startup notifications last.
            RegisterNotifications(m_containerBuilder);
        }

        /// <summary>
        /// The archivers of the files the controllers pack and unpack (document structures, desktops).
        /// </summary>
        public static void RegisterArchivers(ContainerBuilder builder)
        {
            // Both are registered as their concrete types, so consumers pick an archiver by class,
            // not by an interface.
            builder.RegisterType<Allabex.Archiver.SevenZipArchiver>().AsSelf().SingleInstance();
            builder.RegisterType<Allabex.Archiver.ZipBuiltinArchiver>().AsSelf().SingleInstance();
        }

        /// <summary>
        /// The proxy of outgoing requests (signing, schema services), from the platform settings as they stand at each request.
        /// </summary>
        public static void RegisterProxyProvider(ContainerBuilder builder)
        {
            // Only the provider is a singleton. The lambda reads CustomSettings.Config each time
            // it is invoked, so proxy changes apply without rebuilding the container.
            builder.Register(c => new Allabex.Services.Common.Proxy.ProxyProvider(() => new Allabex.Services.Common.Proxy.ProxySettings
            {
                UseProxy = Allabex.Core.Configuration.CustomSettings.Config.UseProxy, UseDefaultProxy = Allabex.Core.Configuration.CustomSettings.Config.UseDefaultProxy,
                Server = Allabex.Core.Configuration.CustomSettings.Config.ProxyServer, Login = Allabex.Core.Configuration.CustomSettings.Config.ProxyLogin,
                Password = Allabex.Core.Configuration.CustomSettings.Config.ProxyPassword
            })).SingleInstance();
        }

        /// <summary>
        /// Both notifications are registered as IStartupNotification, so resolving
        /// IEnumerable&lt;IStartupNotification&gt; returns both. Each gets its constructor values
        /// from the current user when it is resolved.
        /// </summary>
        public static void RegisterNotifications(ContainerBuilder builder)
        {
            // OnPreparing runs before each activation and adds the session's last entry time as
            // the constructor's DateTime argument.
            builder.RegisterType<UserLastEntryNotification>().As<IStartupNotification>()
                .OnPreparing(args =>
                {
                    // Resolved from the context of the resolve in progress, so it reflects the
                    // current user.
                    var userSessionAccessor = args.Context.Resolve<IUserSessionAccessor>();

                    args.Parameters = args.Parameters.Append(new TypedParameter(
                        typeof(DateTime), userSessionAccessor.UserSession?.UserLastEntry
                    ));
                });

            // The string argument is the IdM address and the nullable int is the number of
            // password change days, both taken from the current user's claims.
            builder.RegisterType<ChangePasswordNotification>().As<IStartupNotification>()
                .OnPreparing(args =>
                {
                    var userSessionAccessor = args.Context.Resolve<IUserSessionAccessor>();
                    var parameters = new List<Autofac.Core.Parameter>
                    {
                        new TypedParameter(typeof(string), userSessionAccessor.HttpContext.User.Claims.GetIdmUri()),
                        new TypedParameter(typeof(int?), userSessionAccessor.HttpContext.User.Claims.GetIdmPwdChangeDays())
                    };

                    // Union joins these values to any parameters the caller passed and drops
                    // entries that compare equal.
                    args.Parameters = args.Parameters.Union(parameters);
                });

            // No lifetime is given, so each resolve creates a new collection.
            builder
                .RegisterType<NotificationsCollection>();
        }
    }
}
