using System;
using System.Threading.Tasks;
using Autofac;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.WebNext;
using Allabex.Webservice.Lib;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.Hosting;
using Serilog;
using Allabex.Budget.Autofac;
using Allabex.WebNext.GZ.Service.RtsZmo;
using Microsoft.Extensions.DependencyInjection;
using Allabex.WebNext.GZ.Service;
using Allabex.WebNext.GZ.Models;
using Allabex.WebNext.GZ.Service.Document;
using Allabex.WebNext.GZ.Service.Long;
using Allabex.WebNext.GZ.Service.PrintDocument;
using Allabex.Core.Data;
using Allabex.WebNext.Budget;
using Allabex.WebNext.ChatBot;
using Allabex.WebNext.ChatBot.Extender;
using Allabex.WebNext.GZ.HostedService;
using Allabex.Poib.Connector;
using Microsoft.Extensions.Configuration;
using Allabex.GarKs.Connector.Extender;
using Allabex.WebNext.GZ.Service.DocValidationService;
using Microsoft.AspNetCore.Builder;
using Allabex.Core.Addins.Egrul;
using Allabex.StorageService.Client;

namespace Allabex.WebNext.GZ
{
    public abstract class Program
    {
        public static async Task<int> Main(string[] args)
        {
            try
            {
                await BaseWebAppBuilder.CreateBuilder<TorgiWebAppBuilder>(args).Build().RunAsync();
                return 0;
            }
            catch (Exception ex)
            {
                // Written to the console as well as to Log.Fatal.
                System.Console.WriteLine(ex);
                Log.Fatal(ex, "Host terminated unexpectedly");
                // Exit code 1 for any failure, 0 for a normal shutdown.
                return 1;
            }
            finally
            {
                // Runs on both paths, so the fatal entry is flushed before the process exits.
                await Log.CloseAndFlushAsync();
            }
        }
    }

    public class TorgiWebAppBuilder : WebNextAppBuilder
    {
        /// <summary>
        /// Path of the SignalR hub of the modules' own core (Allabex.WebNext.Core.SignalRHub, mapped at /signalr by its own start).
        /// </summary>
        public const string CORE_SIGNALR_PATH = "/signalr/core";

        protected override void ConfigureServices(IServiceCollection services, ConfigurationManager configuration)
        {
            // The application's context is that core's (its sign-in and controllers read it), with the web core's settings, as its hosts set their own.
            var webContext = Allabex.Core.WebNext.Models.WebApplicationContext.Current;
            Allabex.WebNext.Core.WebApplicationContext.Current = new Allabex.WebNext.Core.WebApplicationContext { Configuration = webContext.Configuration, IsSignalRConnectionType = webContext.IsSignalRConnectionType };
            base.ConfigureServices(services, configuration);

            // AddMiddlewares checks the same flag. Keep both in step, so Poib services and
            // middleware are enabled together.
            if (configuration.PoibEnabled())
                services.AddPoib(configuration);

            DocValidationStartup.ConfigureServices(services, configuration);
            services.AddHttpGarKsServiceClient(configuration);
            services.AddHttpGarServiceClient(configuration);
            services.AddHttpChatBotServiceClient(configuration);
            services.AddEgrul();
            services.ConfigureStorageServiceClient();
            // The controllers of the modules' own core (Allabex.WebNext.Core: user settings, background tasks) on
            // this host's sessions: that core's session accessor over the web core's session storage, and the
            // adapter of its user settings.
            services.AddSingleton<Allabex.WebNext.Core.Cache.IUserSessionStorage, Allabex.WebNext.Core.Cache.CoreUserSessionStorage>();
            services.AddScoped<Allabex.WebNext.Core.IUserSessionAccessor, Allabex.WebNext.Core.UserSessionAccessor>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.ObjSettingsAdapter>();
            // The adapters of that core's recycle bin, workplaces, events log, combo sources, toolbar access and document search.
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.RecyclerAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.ArmsAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.EventsLogAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.ToolbarAccessAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.MacroAdapters.SetComboSourceAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.MacroAdapters.GetDocFilterAdapter>();
            // Its group substitutions (batch replacement), a document edit adapter (with the registration and objects adapters it takes).
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.RegistrationAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.ObjectsAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.BatchReplacementAdapter>();
            // Its users' tree (UsersGroups, UsersTreeList) and a module record's protocol (NrdLog).
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.UsersGroupsTreeAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.NrdLogAdapter>();
            // Its settings (Settings: the settings' and business period's adapter and provider), users' administration (AdminUserList),
            // sign-in at ESIA (Esia) and SQL trace (SQLTrace), as its own start registers them.
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.SettingsAdapter>();
            services.AddScoped<Allabex.WebNext.Core.Services.BusinessPeriodProvider>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.UsersListAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.UserObjAccessAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.AuthorizationManagerAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.ObjAccessAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.BaseObjSettingsAdapter>();
            services.AddSingleton<Allabex.WebNext.Core.Services.EsiaService>();
            services.AddSingleton<Allabex.WebNext.Core.Controllers.IScopedSqlTraceModelFactory, Allabex.WebNext.Core.Services.ScopedSqlTraceModelFactory>();
            services.AddSingleton(sp => new Allabex.DbClient.Caching.SqlCacheSettings(sp.GetRequiredService<Allabex.DbClient.DbAccessProvider>(),
                Allabex.Core.Configuration.CustomSettings<Allabex.Core.Configuration.SystemSettings, Allabex.Core.Configuration.PlatformConfigSection>.Config.SqlCache));
            // The desktop widgets' settings (GzWidget/LoadSettings).
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.Desktop.DesktopTreeAdapter>();
            // Its control panel (CPanel): its platform settings (the "SystemSettings" section: the panel's login, password and allowed
            // addresses), read as its own start reads them (PathConfigInitializerCore), the web session the panel's sign-in keeps its key in,
            // and the internal mail (the panel's news) with its adapters, as its own start registers them (AddMailService, WebAppModule).
            new Allabex.WebNext.Core.WebStartup.PathConfigInitializerCore<Allabex.Core.Configuration.PlatformConfigSection>(configuration, configuration[HostDefaults.ContentRootKey]).Init(Args);
            Allabex.WebNext.Core.Extensions.SessionServiceExtensions.AddNextSession(services, configuration);
            services.AddScoped<Allabex.WebNext.Core.Models.Mail.IDefaultMailManager, Allabex.WebNext.Core.MailManager>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.MailManager.MailGroupAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.MailManager.MailListAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.MailManager.MailEditAdapter>();
            services.AddTransient<Allabex.Core.DomainObjects.Adapters.MailManager.MailDbInfoAdapter>();
            // Its long tasks keep their state in that core's session storage, one store with the web core's.
            services.AddSingleton<Allabex.WebNext.Core.Cache.ISessionStorage, Allabex.WebNext.Core.Cache.MemorySessionStorage>();
            services.AddSingleton<Allabex.Core.WebNext.Models.Cache.ISessionStorage>(sp => sp.GetRequiredService<Allabex.WebNext.Core.Cache.ISessionStorage>());
            // That core's SignalR hub (its long tasks, background tasks and progress push through it), with the hub options and the
            // Newtonsoft protocol its own start gives it (ServiceProviderInitializerCore.AddSignalR; the protocol serves both hubs, and
            // the exchange's sign data is a DataTable); it is mapped at CORE_SIGNALR_PATH, as the web core's holds /signalr.
            services.AddSignalR().AddHubOptions<Allabex.WebNext.Core.SignalRHub>(options =>
            {
                options.EnableDetailedErrors = true;
                options.MaximumReceiveMessageSize = null;
            }).AddNewtonsoftJsonProtocol(options => options.PayloadSerializerSettings.ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver());

            var rtsZmoServiceSettingsSection = configuration.GetSection(RtsZmoServiceSettings.NAME);
            // Without the section, options keep null Url and ClientId. RtsZmoService is still
            // registered, and resolving it throws InvalidOperationException.
            if (rtsZmoServiceSettingsSection.Exists())
            {
                services.Configure<RtsZmoServiceSettings>(rtsZmoServiceSettingsSection);
            }
            services.AddScoped<RtsZmoService>();
            services.AddScoped<DocumentDataService>();
            services.AddScoped<DocumentSchemaService>();
            services.AddScoped<PrintGenerator>();
            services.AddScoped<PrintSigned>();
            services.AddScoped<RthAuthClientProvider>();
            services.AddTransient<Allabex.WebNext.GZ.Models.UserInfo.UserCorrInfoModel>();
            services.AddSingleton<LongService>();
            services.AddSingleton<FileCleanupService>();
            // The hosted service resolves the registered singleton rather than creating a second
            // instance. Anything injecting FileCleanupService shares the running service's state.
            services.AddHostedService(sp => sp.GetRequiredService<FileCleanupService>());
        }

        protected override void ConfigureContainer(HostBuilderContext context, ContainerBuilder builder)
        {
            base.ConfigureContainer(context, builder);

            builder.RegisterModule<BudgetModule>();
            builder.RegisterModule<WebBudgetModule>();
            builder.RegisterModule<ImagesStorageModule>();
            // That core's sign-in by password (its session controller's IAuthManager) with the models and the
            // list cache its sign-in manager needs, its startup notifications and its long tasks, as its hosts register them.
            builder.RegisterModule(new Allabex.WebNext.Core.Managers.AuthProviderModule());
            // Its user avatar (UserAvatar/GetUserAvatar), as its own start registers it.
            builder.RegisterModule(new Allabex.WebNext.Core.ServiceModuleRegistration.UserProviderModule());
            // The attachments storages' loaders by kind (the exchange's EOD/LoadFile picks the one the database names), as its own start registers them.
            builder.RegisterModule(new Allabex.WebNext.Core.Models.Providers.ImageListProviders.ImagesProviderModule());
            builder.RegisterModule(new Allabex.Core.ModelRegistrations.ModelModule(context.Configuration));
            builder.RegisterModule(new Allabex.WebNext.Core.ServiceModuleRegistration.ListStorageModule(context.Configuration));
            // That core's lists (its list controllers) with the loader of their rows, as its own start registers them (ModuleRegistrationsCore).
            builder.RegisterGeneric(typeof(Allabex.WebNext.Core.List.ListProvider<,,>)).AsSelf().InstancePerLifetimeScope();
            builder.RegisterModule(new Allabex.WebNext.Core.Models.Documents.DocumentProviderModule());
            builder.RegisterType<Allabex.Core.Data.DomainProxy>().As<Allabex.Core.Data.IDomainProxy>().SingleInstance();
            builder.RegisterType<Allabex.Core.DomainModels.Utils.LogicalAnalyzer>().AsSelf();
            builder.RegisterType<Allabex.WebNext.ListCache.DbAccess.ListCacheSQLiteAdapter>();
            builder.RegisterType<Allabex.WebNext.Core.LoginManager>().As<Allabex.WebNext.Core.Models.Login.ILoginManager>().AsSelf().SingleInstance();
            Allabex.WebNext.Core.WebStartup.ModuleRegistrationsCore.RegisterNotifications(builder);
            // The proxy of the signing controllers' outgoing requests (046), as that core's start registers it.
            Allabex.WebNext.Core.WebStartup.ModuleRegistrationsCore.RegisterProxyProvider(builder);
            // The archivers, the schema providers by source, the application service's client and the models of that
            // core's desktops, document structures, extra data sources and BPMN exchange, as its own start registers them.
            Allabex.WebNext.Core.WebStartup.ModuleRegistrationsCore.RegisterArchivers(builder);
            builder.RegisterModule(new Allabex.WebNext.Core.Models.Documents.SchemaProviderModule());
            builder.RegisterType<Allabex.Webservice.Client.ServiceHelper>().AsSelf().PreserveExistingDefaults();
            // That core's images list (ImagesList, UnloadDocStructure): its cache of the files' paths in the memory of the
            // process, where this host keeps its caches, and its PDF check.
            builder.RegisterType<Allabex.WebNext.Core.Cache.MemoryCacheStorage>().As<Allabex.WebNext.Core.Cache.ICacheStorage>().SingleInstance();
            builder.RegisterType<Allabex.WebNext.Core.Services.FileServices.PdfService>().As<Allabex.WebNext.Core.Services.FileServices.IPdfService>().SingleInstance().PreserveExistingDefaults();
            builder.RegisterType<Allabex.WebNext.Core.ServicesLong.LongTaskRunner>().As<Allabex.WebNext.Core.ServicesLong.ILongTaskRunner>().SingleInstance();
            builder.RegisterType<Allabex.WebNext.Core.Services.StampGenerator.DefaultStampGenerator>().As<Allabex.WebNext.Core.Services.StampGenerator.IStampGenerator>().SingleInstance().PreserveExistingDefaults();
            builder.RegisterType<Allabex.WebNext.Core.Services.CaptchaGenerator.DefaultCaptchaGenerator>().As<Allabex.WebNext.Core.Services.CaptchaGenerator.ICaptchaGenerator>().SingleInstance().PreserveExistingDefaults();
        }

        protected override void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            base.Configure(app, env);
            app.UseEndpoints(endpoints => endpoints.MapHub<Allabex.WebNext.Core.SignalRHub>(CORE_SIGNALR_PATH));
            ApplicationContext.Current.ProjectNumber = ProjectNumbers.GovServices;
        }

        protected override void AddMiddlewares(IApplicationBuilder app)
        {
            base.AddMiddlewares(app);
            // The web session of that core's control panel.
            app.UseSession();

            // UsePoib is applied only when app is a WebApplication. Otherwise Poib middleware is
            // skipped even when Poib is enabled.
            if (app is WebApplication webApplication && webApplication.Configuration.PoibEnabled())
                app.UsePoib(new Poib.Connector.Configuration.PoibOptions
                {
                    Authorization = new Poib.Connector.Authentication.PoibAuthorizationData() { AuthenticationSchemes = "Poib", Policy = "API_MIXED" },
                });
        }
    }
}
